using System;

namespace Vallalia.Net
{
    /// <summary>
    /// Return codes of the virtual channel entry points (CHANNEL_RC_*), also under short names.
    /// </summary>
    [CLSCompliant(false)]
    public enum ChannelReturnCode : uint
    {
        CHANNEL_RC_OK = 0,
        CHANNEL_RC_ALREADY_INITIALIZED = 1,
        CHANNEL_RC_NOT_INITIALIZED = 2,
        CHANNEL_RC_ALREADY_CONNECTED = 3,
        CHANNEL_RC_NOT_CONNECTED = 4,
        CHANNEL_RC_TOO_MANY_CHANNELS = 5,
        CHANNEL_RC_BAD_CHANNEL = 6,
        CHANNEL_RC_BAD_CHANNEL_HANDLE = 7,
        CHANNEL_RC_NO_BUFFER = 8,
        CHANNEL_RC_BAD_INIT_HANDLE = 9,
        CHANNEL_RC_NOT_OPEN = 10,
        CHANNEL_RC_BAD_PROC = 11,
        CHANNEL_RC_NO_MEMORY = 12,
        CHANNEL_RC_UNKNOWN_CHANNEL_NAME = 13,
        CHANNEL_RC_ALREADY_OPEN = 14,
        CHANNEL_RC_NOT_IN_VIRTUALCHANNELENTRY = 15,
        CHANNEL_RC_NULL_DATA = 16,
        CHANNEL_RC_ZERO_LENGTH = 17,

        Ok = CHANNEL_RC_OK,
        NotConnected = CHANNEL_RC_NOT_CONNECTED,
        BadChannelHandle = CHANNEL_RC_BAD_CHANNEL_HANDLE,
        NoMemory = CHANNEL_RC_NO_MEMORY,
        NullData = CHANNEL_RC_NULL_DATA,
        ZeroLength = CHANNEL_RC_ZERO_LENGTH
    }
}
