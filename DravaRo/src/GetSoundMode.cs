using System.Linq;

namespace DravaRo
{
    /// <summary>
    /// Reads a 16-entry sound mode table, one byte per entry.
    /// </summary>
    public class GetSoundMode : WriteFlow
    {
        public GetSoundMode()
        {
            Output = new DeviceOutput(CommandType.GET_SOUND_MODE, new byte[] { 0xab });
        }
        /// <summary>
        /// 声音和灯光表，true表示声音开启，灯光关闭 从第1班次开始
        /// 从00000000开始
        /// </summary>
        public bool[] SoundModes
        {
            get
            {
                if (!Check(16))
                {
                    return null;
                }
                // Only a byte equal to 1 becomes true; 0 and every other value become false. A
                // failed check returns null.
                return Input.Data.Select(d => d == 1).ToArray();
            }
        }
    }
}
