namespace Trainer.Faceplates.Base.Interfaces
{
    /// <summary>
    /// Как правило - глобальное. Вариант формирования представления Ручного формирования СигналаУправления.
    /// </summary>
    public interface IViewVariant
    {
        int Variant { get; set; }
    }

}
