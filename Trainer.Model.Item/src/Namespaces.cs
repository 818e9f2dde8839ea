// Namespaces that files of this part import and that hold nothing.
namespace DataAccess.CommonBinding.Interfaces { }
namespace DataAccess.CommonBinding.Wpf.ViewModel { }
namespace DataAccess.CommonUtil { }
namespace Shared.Reflection.Extentions { }
namespace Trainer.CustomGeometry { }
namespace Trainer.Faceplates.Integrate.ControlViewer { }
namespace Trainer.Faceplates.Integrate.ViewModel { }
namespace Trainer.GroupIndicator.ViewModel { }
namespace Trainer.Model.Settings { }
namespace Trainer.Model.Store { }
namespace Trainer.Settings.Common.Data { }
