/*
 * Model for a form element that shows one picture chosen from a list. Each PicItem pairs an image
 * path with a trigger number, and SelectPicItem keeps those pictures in order together with the
 * stretch mode and stretch direction used to draw them. The view model is built on first access
 * and then cached. Copy makes a deep copy of the picture list, so that editing the copy never
 * changes the original's pictures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Library.SelectPic.ViewModel;

namespace Trainer.Model.Item.Library.SelectPic
{
    [Serializable]
    public sealed class PicItem
    {
        public string ImageSource { get; set; }

        public int Trigger { get; set; }

        public PicItem()
        {
            // A new picture starts with trigger -1, so the viewer selects it only when the bound
            // value reads -1, until an editor changes the trigger.
            Trigger = -1;
        }

        public PicItem Copy()
        {
            return new PicItem
            {
                ImageSource = ImageSource,
                Trigger = Trigger
            };
        }
    }

    [Serializable]
    public sealed class SelectPicItem : ModelFormItem
    {
        #region "Properties"

        [XmlIgnore] 
        private Interfaces.IFormItemViewModel _viewModel;

        public List<PicItem> ImageSources { get; set; }

        [XLSheetColumn(columnNumber: 17, Header = "Способ растягивания")]
        public Stretch ImageStretch { get; set; }

        [XLSheetColumn(columnNumber: 18, Header = "Направление растягивания")]
        public StretchDirection ImageStretchDirection { get; set; }

        [XmlIgnore] 
        public override string ItemName => "SelectPic";

        [XmlIgnore]
        public override Interfaces.IFormItemViewModel ViewModel
        {
            // Built lazily on first read and then reused; assigning a value replaces the cached
            // view model.
            get => _viewModel ??= new SelectPicViewModel(this);
            set => _viewModel = value;
        }

        #endregion

        public SelectPicItem()
        {
            // Defaults the item's name to "SelectPic".
            Name = ItemName;

            ImageSources = new List<PicItem>();

            ImageStretch = Stretch.Uniform;
      
            ImageStretchDirection = StretchDirection.Both;
        }

        public override ModelFormItem Copy()
        {
            SelectPicItem selectPicItem = new()
            {
                ImageSources = ImageSources?.Select(e => e.Copy()).ToList(),
                ImageStretch = ImageStretch,
                ImageStretchDirection = ImageStretchDirection,
            };

            CopyTo(selectPicItem);

            return selectPicItem;
        }
    }
}
