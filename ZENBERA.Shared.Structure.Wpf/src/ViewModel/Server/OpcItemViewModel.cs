/*
 * Wraps an OPC-bound item for the tag tree; either constructor activates the model's binding at
 * once, and Copy wraps a copied model the same way.
 */
namespace ZENBERA.Shared.Structure.Wpf.ViewModel.Server;

public sealed class OpcItemViewModel : DaItemViewModel
{
	private OpcItem _model;

	public override bool IsOpcItem => true;

	public OpcItemViewModel(OpcItem model)
		: base(model)
	{
		_model = model;
		_model.ActivateBinding();
	}

	public OpcItemViewModel(OpcItem model, DaGroupViewModel owner)
		: base(model, owner)
	{
		_model = model;
		_model.ActivateBinding();
	}

	public override DaItemViewModel Copy()
	{
		if (_model.Copy() is OpcItem model)
		{
			return new OpcItemViewModel(model);
		}
		return null;
	}
}
