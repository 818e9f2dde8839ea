namespace Trainer.Faceplates.Base.Interfaces
{
    /// <summary>
    /// Номера вариантов представления фейсплейтов (IViewVariant.Variant); 1 — обычный.
    /// Фейсплейты нумеруют варианты по-разному, поэтому у RegValve01 и SPID свои значения.
    /// </summary>
    public static class FaceplateVariant
    {
        public const int Regular = 1;
        public const int UPN = 2;
        public const int UDIS = 2;
        public const int RegValve01UPN = 3;
        public const int PSP = 3;
        public const int SPIDUPN = 4;
    }
}
