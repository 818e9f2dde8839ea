namespace Trainer.MQ.Messages
{
    public enum PubTopics
    {
        All,

        Hearthbeat,

        Error,

        State,

        GetValue,

        GetValueByAddress,

        SetValue,

        GetSettings,

        SetSettings,

        GetGroups,

        GetVariables,

        GetVariableProperties
    }
}
