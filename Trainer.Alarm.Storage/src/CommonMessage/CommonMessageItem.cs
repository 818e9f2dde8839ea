namespace Trainer.CommonMessage
{
    /// <summary>
    /// A message as the user task protocol keeps it.
    /// </summary>
    public class CommonMessageItem
    {
        public long LocalTime { get; set; }
        public int TaskTimeSeconds { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Message { get; set; }
        public string ActionValue { get; set; }
        public string FaceplateType { get; set; }
    }
}
