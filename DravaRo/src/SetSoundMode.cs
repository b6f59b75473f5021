/*
 * Builds a SET_SOUND_MODE command of 17 bytes: 16 flag bytes, 1 for true and 0 for false, then a
 * constant 15.
 */
using System;

namespace DravaRo
{
    public class SetSoundMode : WriteFlow
    {
        public SetSoundMode(bool[] soundModes)
        {
            // A null array is allowed, and only arrays longer than 16 are rejected.
            if (soundModes != null? soundModes.Length>16:false)
                throw new Exception("最多支持16个语音模式");
            byte[] data = new byte[17];
            for (int i = 0; i < 16; i++)
            {
                // Flags past the array's end are 0, so three values fill bytes 0 to 2 and leave
                // bytes 3 to 15 at 0.
                if (soundModes == null || i >= soundModes.Length)
                    data[i] = 0;
                else
                    data[i] = (byte)(soundModes[i] ? 1 : 0);
            }
            data[data.Length - 1] = 15;
            Output = new DeviceOutput(CommandType.SET_SOUND_MODE, data);
        }
    }
}
