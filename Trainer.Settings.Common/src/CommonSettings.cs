/*
 * Holds process-wide settings for message storage, the messages database connection, the project
 * directory, user name, password and number formatting as static properties that any code can read
 * or change. Setting the decimal separator also refreshes its cached format info and symbol.
 */
using System.Globalization;
using DataAccess.MongoDb.Connection;
using Shared.Format;
using Shared.Reflection.Helpers;
using Shared.Format.Extensions;

namespace Trainer.Settings.Common;

public static class CommonSettings
{
    private static NumberDecimalSeparators _numberDecimalSeparator;

    public static uint MessagesStorageDepthInSeconds { get; set; }
    public static bool MessagesStorageIsDisabled { get; set; }
    public static bool UseLocalFileDbForMessages { get; set; }
    public static MongoDBConnectionDetails MessagesDbConnection { get; set; }
    public static string ProjectDirectory { get; set; }
    public static string Username { get; set; }
    public static string Password { get; set; }

    public static int MaximumMessagesCount { get; set; }

    /// <summary>
    /// Assigning here is the only way the two derived properties below change, so they stay in step
    /// with the separator; before any assignment both are null.
    /// </summary>
    public static NumberDecimalSeparators NumberDecimalSeparator
    {
        get => _numberDecimalSeparator;
        set
        {
            _numberDecimalSeparator = value;
            NumberDecimalSeparatorFormatInfo = _numberDecimalSeparator.GetNumberFormatInfo();
            NumberDecimalSeparatorSymbol = _numberDecimalSeparator.GetDescription();
        }
    }

    public static NumberFormatInfo NumberDecimalSeparatorFormatInfo { get; private set; }
    public static string NumberDecimalSeparatorSymbol { get; private set; }
}
