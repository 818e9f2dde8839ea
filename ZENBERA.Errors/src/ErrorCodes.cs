/*
 * Defines the error codes that DaError carries and turns into messages: each member has a number
 * and a LocalizableDescriptionAttribute key, which GetErrorMessage finds by reflection on the
 * field named by Code.ToString(). The second group gives caller-facing names that reuse the same
 * numbers, so an alias and its DAE code are one value. Because ToString may return either name for
 * a shared value, both names must carry the same key for the message to match.
 */
using ZENBERA.Localization.Errors;

namespace ZENBERA.Errors
{
	/// <summary>
	/// Коды ошибок.
	/// </summary>
	public enum ErrorCodes
	{
		/// <summary>
		/// DAE0000 equals NO_ERRORS, so a default or zero Code resolves to this key.
		/// </summary>
		[LocalizableDescriptionAttribute("DAE0000")]
		DAE0000 = 0,
		[LocalizableDescriptionAttribute("DAE0001")]
		DAE0001 = 1,
		[LocalizableDescriptionAttribute("DAE0002")]
		DAE0002 = 2,
		[LocalizableDescriptionAttribute("DAE0003")]
		DAE0003 = 3,
		[LocalizableDescriptionAttribute("DAE0004")]
		DAE0004 = 4,
		[LocalizableDescriptionAttribute("DAE0005")]
		DAE0005 = 5,
		[LocalizableDescriptionAttribute("DAE0006")]
		DAE0006 = 6,
		[LocalizableDescriptionAttribute("DAE0007")]
		DAE0007 = 7,
		[LocalizableDescriptionAttribute("DAE0010")]
		DAE0010 = 10,
		[LocalizableDescriptionAttribute("DAE0011")]
		DAE0011 = 11,
		[LocalizableDescriptionAttribute("DAE0012")]
		DAE0012 = 12,
		[LocalizableDescriptionAttribute("DAE0013")]
		DAE0013 = 13,
		[LocalizableDescriptionAttribute("DAE0014")]
		DAE0014 = 14,
		[LocalizableDescriptionAttribute("DAE0015")]
		DAE0015 = 15,
		[LocalizableDescriptionAttribute("DAE0016")]
		DAE0016 = 16,
		/// <summary>
		/// DAE0007 has no alias below, so callers can reach it only by this name.
		/// </summary>
		[LocalizableDescriptionAttribute("DAE0017")]
		DAE0017 = 17,

		// Names the callers use, on the codes above.
		[LocalizableDescriptionAttribute("DAE0000")]
		NO_ERRORS = DAE0000,
		[LocalizableDescriptionAttribute("DAE0001")]
		ConnectionError = DAE0001,
		[LocalizableDescriptionAttribute("DAE0002")]
		ReceiverException = DAE0002,
		[LocalizableDescriptionAttribute("DAE0003")]
		MessageSendingFail = DAE0003,
		[LocalizableDescriptionAttribute("DAE0004")]
		MessageReceivingFail = DAE0004,
		[LocalizableDescriptionAttribute("DAE0005")]
		ServiceConnectionLost = DAE0005,
		[LocalizableDescriptionAttribute("DAE0006")]
		UserException = DAE0006,
		/// <summary>
		/// These aliases map onto 10 to 17; any new alias must copy the key of the code it equals.
		/// </summary>
		[LocalizableDescriptionAttribute("DAE0010")]
		INVALID_REQUEST_FORMAT__GROUPS = DAE0010,
		[LocalizableDescriptionAttribute("DAE0011")]
		INDEK_OUT_OF_RANGE__GROUPS = DAE0011,
		[LocalizableDescriptionAttribute("DAE0012")]
		INVALID_REQUEST_FORMAT__VARIABLES = DAE0012,
		[LocalizableDescriptionAttribute("DAE0013")]
		INVALID_REQUEST_FORMAT__VARIABLE_PROPERTIES = DAE0013,
		[LocalizableDescriptionAttribute("DAE0014")]
		INDEK_OUT_OF_RANGE__VARIABLE = DAE0014,
		[LocalizableDescriptionAttribute("DAE0015")]
		INVALID_REQUEST_FORMAT__VALUE = DAE0015,
		[LocalizableDescriptionAttribute("DAE0016")]
		INVALID_REQUEST_FORMAT__VALUE_PARAMETERS = DAE0016,
		[LocalizableDescriptionAttribute("DAE0017")]
		INVALID_REQUEST_FORMAT__STATUS_INFO = DAE0017,
	}
}
