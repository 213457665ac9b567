/*
 * Carries the wrong-PIN details of a server-side CommLayerWrongPinEx to client code: the number of
 * wrong PIN trials since the last valid one, whether the account's PIN is time-locked, and until
 * when in client time. PerformRequest builds it with the five-argument constructor, while the
 * other constructors leave the defaults of zero trials, not locked, and DateTime.MinValue. The
 * constructors are internal, so only this assembly creates instances, though the properties can be
 * set from anywhere.
 */
using System;
using Evrebex.CommunicationLayer.DataTypes;

namespace Evrebex.CommunicationLayer.Clientside.Exceptions
{
    /// <summary>
    /// Is thrown when the server reports a wrong PIN for an account.
    /// </summary>
    public class CommLayerClientAccountWrongPinException : CommLayerClientAccountException
    {
        private bool _AccountPinTimeLocked = false;
        private DateTime _AccountPinTimeLockedUntilClientTime = DateTime.MinValue;
        private int _WrongPinTrialsSinceLastValid = 0;

        internal CommLayerClientAccountWrongPinException(string message) : base(message) { }

        internal CommLayerClientAccountWrongPinException(string message, System.Exception innerException) : base(message, innerException) { }

        internal CommLayerClientAccountWrongPinException(string message, CommLayerErrorCodes errorCode) : base(message, errorCode) { }

        internal CommLayerClientAccountWrongPinException(string message, System.Exception innerException, CommLayerErrorCodes errorCode) : base(message, innerException, errorCode) { }

        /// <summary>
        /// Message and error code go to the account-exception base; the three wrong-PIN values are
        /// stored here.
        /// </summary>
        internal CommLayerClientAccountWrongPinException(string message, CommLayerErrorCodes errorCode, int wrongPinTrialsSinceLastValid, bool accountPinTimeLocked, DateTime accountPinTimeLockedUntilClientTime)
            : base(message, errorCode)
        {
            _WrongPinTrialsSinceLastValid = wrongPinTrialsSinceLastValid;
            _AccountPinTimeLocked = accountPinTimeLocked;
            _AccountPinTimeLockedUntilClientTime = accountPinTimeLockedUntilClientTime;
        }

        public bool AccountPinTimeLocked
        {
            get { return _AccountPinTimeLocked; }
            set { _AccountPinTimeLocked = value; }
        }
        public DateTime AccountPinTimeLockedUntilClientTime
        {
            get { return _AccountPinTimeLockedUntilClientTime; }
            set { _AccountPinTimeLockedUntilClientTime = value; }
        }
        public int WrongPinTrialsSinceLastValid
        {
            get { return _WrongPinTrialsSinceLastValid; }
            set { _WrongPinTrialsSinceLastValid = value; }
        }
    }
}
