/*
 * Holds the serializable settings of one faceplate display button (item path, text, hidden flag)
 * and lazily attaches a view model built from itself; Copy clones only those three settings, so a
 * clone gets its own view model and no Project.
 */
using System;
using System.Xml.Serialization;
using DataAccess.CommonBinding.Extensions;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Base
{
	[Serializable]
    public class FaceplateDisplayButton
    {
        public string ItemPath {get; set;}
        
        public string Text {get; set;}
        
        public bool IsHide {get; set;}

        [XmlIgnore]
		FaceplateDisplayButtonViewModel _viewModel;
		
        [XmlIgnore]
        public FaceplateDisplayButtonViewModel ViewModel
        {
			// Built from this button on first read; assigning null makes the next read build a
			// fresh one.
			get { return _viewModel ?? (_viewModel = new FaceplateDisplayButtonViewModel(this)); }
        	set { _viewModel = value; }
        }

		[XmlIgnore]
		public BaseViewModel Project { get; set; }

		public FaceplateDisplayButton()
		{
			// XmlSerializer runs this constructor, so a document without an IsHide element leaves
			// the button hidden.
			IsHide = true;
		}

		public FaceplateDisplayButton Copy()
		{
			return new FaceplateDisplayButton
			{
				ItemPath = this.ItemPath,
				Text = this.Text,
				IsHide = this.IsHide
			};
		}
    }
}
