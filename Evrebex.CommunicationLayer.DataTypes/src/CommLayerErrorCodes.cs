/*
 * Lists the numeric error codes used by the communication layer. Codes from 64 upward sit in one
 * block, the client-side codes 1 to 4 sit in another, and None is 0 and Undefined is -1. Every
 * member has an explicit value, so the order of the lines never changes a code.
 */
namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Error Codes for the CommunicationLayer-Server.
	/// </summary>
	public enum CommLayerErrorCodes
	{
		/// <summary>
		/// The values in this block have gaps (72, 76 and 87, among others, are absent). Casting a
		/// received integer can therefore give a value with no named member, and Enum.IsDefined
		/// returns false for it.
		/// </summary>
		CommLayer_ServerNotReachable = 64,
		CommLayer_BadRequest = 65,
		CommLayer_Unauthorized = 66,
		CommLayer_NotAcceptable = 67,
		CommLayer_NotImplemented = 68,
		CommLayer_InternalServerError = 69,
		
		CommLayer_InvalidInkOperation = 70,
		CommLayer_OutOfInk = 71,
		CommLayer_TimeOutLocked = 73,
		CommLayer_AdvancedSigBrand = 74,
		CommLayer_AccountLocked = 75,
		CommLayer_BrandEngineError = 77,
		CommLayer_RequestedSealUnauthorized = 78,
		CommLayer_RequestedSealNotFound = 79,
		CommLayer_UpdateRequired = 80,
		CommLayer_ServerNotTrusted = 81,
		CommLayer_ErrorReadingTheResponseStream = 82,
		CommLayer_CannotCreateRequestDocument = 83,
		CommLayer_UserOnServerNotFound = 84,
		CommLayer_UserAccountExpired = 85,
		CommLayer_USER_Password_invalid = 86,
		CommLayer_ProductCode_not_found = 88,
		CommLayer_Creating_LTC = 89,
		CommLayer_Get_barcode = 90,
		CommLayer_Fetch_PenCertificate = 91,
		CommLayer_Get_SecLevelGraphic = 92,
		CommLayer_Get_DummyBarcode = 93,
		CommLayer_Creating_LTC_InvalidSubjectString = 95,
		/// <summary>
		/// This member is declared after the one holding 95 but holds 94. Because the value is
		/// explicit, its position in the list does not matter.
		/// </summary>
		CommLayer_Wrong_TrustCenter = 94,
		CommLayer_USER_PIN_Enrollment_notAllowed = 100,
		CommLayer_USER_PIN_Enrollment_required = 101,
		CommLayer_PINAlreadyEnrolled = 102,
		CommLayer_PINenrollment_badPIN = 103,
		CommLayer_InvalidPIN = 105,
		CommLayer_UserAlreadyRegistered = 120,
		/// <summary>
		/// default(CommLayerErrorCodes) is None, because None is 0. Undefined is the only negative
		/// member.
		/// </summary>
		Undefined = -1,
		None = 0,
		/// <summary>
		/// Raised on the client side only, when a request cannot be sent or its reply read.
		/// </summary>
		ErrorDetectedWhileTryingConnectingToCommunicationLayerServerSide = 1,
		ErrorDetectedWhileTryingConnectingToCommunicationLayerServerSide_Networkproblem = 2,
		InvalidXmlDocument = 3,
		ErrorInResponseDataXmlRootExpected = 4,
	}
}
