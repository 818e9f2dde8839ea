/*
 * Contract for the editor's main view model: the opened forms, the current selection of entities,
 * groups and items, and calls to switch the opened form or expand an entity; BaseViewModel reaches
 * it through a static property.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Interface
{
    public interface IEditorMainViewModel
    {
        ObservableCollection<BaseViewModel> OpenedForms { get; set; }
        ObservableCollection<BaseViewModel> SelectedEntities { get; set; }
        List<BaseViewModel> SelectedGroups { get; }
        BaseViewModel SelectedOpenedForm { get; set; }
        BaseViewModel? SelectedEntity { get; set; }

        bool IsMultiSelected { get; set; }

        ObservableCollection<BaseViewModel> SelectedItems { get; set; }

        void SetOpenedForm(BaseViewModel? form);

        void Expand(BaseViewModel viewModel);
    }
}
