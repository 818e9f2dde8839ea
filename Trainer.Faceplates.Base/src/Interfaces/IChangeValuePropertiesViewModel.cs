namespace Trainer.Faceplates.Base.Interfaces
{
    /// <summary>
    /// Объектно-ориентированный интерфейс для vms, содержащих свойства процентной передачи значений ...
    /// </summary>
    public interface IChangeValuePropertiesViewModel
    {
        double MaxPercentageStepInChangeValuePanel       { get; set; }
        bool   IsPercentageChangeValuePanel              { get; set; }
    }
}
