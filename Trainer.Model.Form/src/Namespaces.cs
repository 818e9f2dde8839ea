// Namespaces that files of this part import and that hold nothing.
namespace DataAccess.Interfaces.Model { }
namespace DataAccess.Interfaces.Service { }
namespace Shared.MvvmHelpers.ViewModel { }
