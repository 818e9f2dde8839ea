// Namespaces that files of this part import and that hold nothing.
namespace DataAccess.CommonBinding.Behaviors { }
