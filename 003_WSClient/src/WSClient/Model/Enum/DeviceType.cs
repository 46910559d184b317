/*
 * Device type codes, where Android and Iphone8 are aliases of ANDROID (2) and IOS (3).
 */
using System;

namespace WSClient.Model.Enum
{
    public enum DeviceType
    {
        ANDROID = 2,
        IOS = 3,
        Android = ANDROID,
        Iphone8 = IOS
    }
}
