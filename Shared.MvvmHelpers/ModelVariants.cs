namespace Shared.MvvmCore
{
    /// <summary>
    /// Faceplate model variants, passed as the variant number of VariantViewModel.
    /// </summary>
    public static class ModelVariants
    {
        public const int Regular = 1;
        public const int PN = 2;
    }
}
