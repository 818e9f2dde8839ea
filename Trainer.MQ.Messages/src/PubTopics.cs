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

        GetVariableProperties,

        GetStatus,

        DataPointsInteractive,

        StatusInteractive,

        // Older names of the topics above: a topic travels by name, so each stays readable by the server.
        GET_GROUPS = GetGroups,

        GET_VARIABLES = GetVariables,

        GET_VARIABLE_PROPERTIES = GetVariableProperties,

        GET_VALUE = GetValue,

        GET_VALUE_BY_ADDRESS = GetValueByAddress,

        SET_VALUE = SetValue
    }
}
