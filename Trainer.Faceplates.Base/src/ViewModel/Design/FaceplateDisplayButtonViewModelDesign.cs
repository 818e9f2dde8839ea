namespace Trainer.Faceplates.Base.ViewModel.Design
{
    /// <summary>
    /// Данные кнопки вызова фейсплейта регулятора для дизайнера.
    /// </summary>
    public class FaceplateDisplayButtonViewModelDesign
    {
        public string Text { get; set; }

        public bool IsHide { get; set; }
    }
}
