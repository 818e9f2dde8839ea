/*
 * Mirrors LimitsMessages with MessageViewInfoViewModelDesign items in place of MessageViewInfo and
 * fills them with the same four captions and colors: red with white text for HiHi and LoLo, yellow
 * with black text for Hi and Lo. It has no Copy and no link to any LimitsMessages instance, so its
 * values come only from this constructor or from an object initializer.
 */
using Trainer.Faceplates.MessageInfo.ViewModel.Design;


namespace Trainer.Faceplates.MessageInfo.ViewModel
{
    /// <summary>
    /// Unlike the model class it mirrors, this class is not marked [Serializable].
    /// </summary>
    public sealed class LimitsMessagesViewModelDesign
    {
        /// <summary>
        /// Init-only, so a caller may swap in another item only inside an object initializer, which
        /// runs after the constructor and so overrides these defaults.
        /// </summary>
        public MessageViewInfoViewModelDesign HiHiMessage { get; init; }

        public MessageViewInfoViewModelDesign HiMessage { get; init; }

        public MessageViewInfoViewModelDesign LoMessage { get; init; }

        public MessageViewInfoViewModelDesign LoLoMessage { get; init; }

        public LimitsMessagesViewModelDesign()
        {
            // Colors are written fully qualified because this file has no using directive for
            // System.Windows.Media.
            HiHiMessage = new MessageViewInfoViewModelDesign(
                                                            message: "Верхний аварийный предел",
                                                            backgroundColor: System.Windows.Media.Colors.Red.ToString(),
                                                            foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                            );

            HiMessage = new MessageViewInfoViewModelDesign(
                                                            message: "Верхний предупредительный предел",
                                                            backgroundColor: System.Windows.Media.Colors.Yellow.ToString(),
                                                            foregroundColor: System.Windows.Media.Colors.Black.ToString()
                                                            );

            LoMessage = new MessageViewInfoViewModelDesign(
                                                            message: "Нижний предупредительный предел",
                                                            backgroundColor: System.Windows.Media.Colors.Yellow.ToString(),
                                                            foregroundColor: System.Windows.Media.Colors.Black.ToString()
                                                            );

            LoLoMessage = new MessageViewInfoViewModelDesign(
                                                            message: "Нижний аварийный предел",
                                                            backgroundColor: System.Windows.Media.Colors.Red.ToString(),
                                                            foregroundColor: System.Windows.Media.Colors.White.ToString()
                                                            );
        }
    }
}
