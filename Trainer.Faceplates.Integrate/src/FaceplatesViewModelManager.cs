/*
 * Builds the view model that drives a faceplate dialog from a faceplate model. GetViewModel tests
 * the model's kind flags one after another and constructs the matching specialized view model,
 * handing the same events bus to each, or falls back to the base view model when no flag is set.
 * The concrete type created here is what ControlDialogPropertiesTemplateSelector later matches on,
 * so a new kind needs a branch both here and there; a view model type without a case in that
 * selector gets its empty properties template.
 */
using Trainer.Faceplates.AVO01.ViewModel;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.CustomValve01.ViewModel;
using Trainer.Faceplates.Dso01.ViewModel;
using Trainer.Faceplates.Dso02.ViewModel;
using Trainer.Faceplates.ElectroValve01.ViewModel;
using Trainer.Faceplates.ElectroValve02.ViewModel;
using Trainer.Faceplates.Louvers01.ViewModel;
using Trainer.Faceplates.Louvers02.ViewModel;
using Trainer.Faceplates.MonAnS.ViewModel;
using Trainer.Faceplates.Pump01.ViewModel;
using Trainer.Faceplates.Pump02.ViewModel;
using Trainer.Faceplates.Pump03.ViewModel;
using Trainer.Faceplates.PulseValve01.ViewModel;
using Trainer.Faceplates.RegValve01.ViewModel;
using Trainer.Faceplates.RegValve02.ViewModel;
using Trainer.Faceplates.RegValve03.ViewModel;
using Trainer.Faceplates.SPID.ViewModel;
using Trainer.Faceplates.Safe01.ViewModel;
using Trainer.Helpers;

namespace Trainer.Faceplates.Integrate
{
    /// <summary>
    /// Stateless factory; it keeps no cache, so each call creates a new view model instance.
    /// </summary>
    public static class FaceplatesViewModelManager
    {
        /// <summary>
        /// The first flag that is true wins, so the order of the checks sets priority: a model that
        /// reported both IsAnalog and IsSPID would get a MonAnS view model. The flag, not the
        /// runtime type, picks the branch; the `as` cast yields null when the model is not of the
        /// named class, and that null goes to the constructor as is. A null faceplateModel throws
        /// when its first flag is read.
        /// </summary>
        public static BaseControlProcessViewModel GetViewModel(BaseControlProcess faceplateModel, WeakEventsBus eventsBus)
        {
            // Checked first, so an analog model never reaches any of the later kind checks.
            if (faceplateModel.IsAnalog)
            {
                return new MonAnSControlViewModel(faceplateModel as MonAnSControl, eventsBus);
            }
            else if (faceplateModel.IsSPID)
            {
                return new SPIDViewModel(faceplateModel as Base.SPID, eventsBus);
            }
            else if (faceplateModel.IsElectroValve01)
            {
                return new ElectroValve01ControlViewModel(faceplateModel as ElectroValve01Control, eventsBus);
            }
            else if (faceplateModel.IsElectroValve02)
            {
                return new ElectroValve02ControlViewModel(faceplateModel as ElectroValve02Control, eventsBus);
            }
            else if (faceplateModel.IsRegValve01)
            {
                return new RegValve01ControlViewModel(faceplateModel as RegValve01Control, eventsBus);
            }
            else if (faceplateModel.IsRegValve02)
            {
                return new RegValve02ControlViewModel(faceplateModel as RegValve02Control, eventsBus);
            }
            else if (faceplateModel.IsRegValve03)
            {
                return new RegValve03ControlViewModel(faceplateModel as RegValve03Control, eventsBus);
            }
            else if (faceplateModel.IsPump01)
            {
                return new Pump01ViewModel(faceplateModel as Pump01Faceplate, eventsBus);
            }
            else if (faceplateModel.IsPump02)
            {
                return new Pump02ViewModel(faceplateModel as Pump02Faceplate, eventsBus);
            }
            else if (faceplateModel.IsPump03)
            {
                return new Pump03ViewModel(faceplateModel as Pump03Faceplate, eventsBus);
            }
            else if (faceplateModel.IsAVO01)
            {
                return new AVO01ViewModel(faceplateModel as AVO01Faceplate, eventsBus);
            }
            else if(faceplateModel.IsCustomValve01)
            {
                return new CustomValve01FaceplateViewModel(faceplateModel as CustomValve01Faceplate, eventsBus);
            }
            else if (faceplateModel.IsLouvers01)
            {
                return new Louvers01ViewModel(faceplateModel as Louvers01Faceplate, eventsBus);
            }
            else if (faceplateModel.IsLouvers02)
            {
                return new Louvers02ViewModel(faceplateModel as Louvers02Faceplate, eventsBus);
            }
            else if (faceplateModel.IsDso01)
            {
                return new Dso01ViewModel(faceplateModel as Dso01Faceplate, eventsBus);
            }
            else if (faceplateModel.IsSafe01)
            {
                return new Safe01ViewModel(faceplateModel as Safe01Faceplate, eventsBus);
            }
            else if (faceplateModel.IsDso02)
            {
                return new Dso02ViewModel(faceplateModel as Dso02Faceplate, eventsBus);
            }
            else if(faceplateModel.IsPulseValve01)
            {
                return new PulseValve01ControlViewModel(faceplateModel as PulseValve01Faceplate, eventsBus);
            }
            else
            {
                // No kind flag matched: the generic base view model is used, and the properties
                // selector will give it the empty template.
                return new BaseControlProcessViewModel(faceplateModel, eventsBus);
            }
        }
    }
}
