using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Trainer.Helpers;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.ViewModel;

namespace Trainer.Model.GroupItems.ViewModel
{
    /// <summary>
    /// Представление группы элементов формы.
    /// </summary>
    public class GroupViewModel : BaseViewModel
    {
        private readonly ModelGroup _model;
        private readonly BaseViewModel _project;
        private readonly WeakEventsBus _eventsBus;

        public GroupViewModel(ModelGroup model, BaseViewModel project, WeakEventsBus eventsBus)
        {
            _model = model;
            _project = project;
            _eventsBus = eventsBus;
            Items = new ObservableCollection<IFormItemViewModel>(model.Items.Select(e => e.ViewModel));
        }

        public override string Name
        {
            get => _model.Name;
            set
            {
                _model.Name = value;
                OnPropertyChanged();
            }
        }

        public override bool IsGroup => true;

        public bool UsingFullPaths { get; set; }

        public ObservableCollection<IFormItemViewModel> Items { get; }

        public GroupViewModel Copy() => _model.Copy().GetViewModel(_project, _eventsBus);

        /// <summary> Разместить группу и её элементы в директории формы. </summary>
        public void Save(string formFolder)
        {
            _model.FileName = Path.Combine(formFolder, Name, Name + ".group");
            _model.ActualizesFileNameItems();
        }

        public void AddModelTo(List<ModelGroup> groups) => groups.Add(_model);

        public void RemoveModelFrom(List<ModelGroup> groups) => groups.Remove(_model);
    }
}
