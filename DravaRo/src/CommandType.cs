/*
 * Lists the reader commands, each paired through the CommandByte attribute with two byte codes, so
 * code can go from a command name to its bytes. Members take implicit values 0, 1, 2 and so on in
 * declaration order, so inserting a member mid-list shifts the numeric value of every later one.
 */
namespace DravaRo
{
	public enum CommandType
	{
		/// <summary>
		/// Across all members no first byte repeats, no second byte repeats, and no byte appears in
		/// both positions; keep that true when adding a command.
		/// </summary>
		[CommandByte(0x21, 0x81)]
		TEST_LED,

		[CommandByte(0x20, 0x82)]
		TEST_BUZZER,

		[CommandByte(0x27, 0x87)]
		GET_SINGLE_READ,

		[CommandByte(0x35, 0x36)]
		GET_CARD_COUNT,

		[CommandByte(0x37, 0x38)]
		GET_CARD_RECORD,

		[CommandByte(0x70, 0x71)]
		CLEAR_CARD_RECORD,

		[CommandByte(0x3c, 0x3d)]
		GET_HIT_COUNT,

		[CommandByte(0x39, 0x3a)]
		GET_HIT_RECORD,

		[CommandByte(0x75, 0x76)]
		CLEAR_HIT_RECORD,

		/// <summary>
		/// 0xA3 is the only first byte above 0x7c; every other first byte lies between 0x11 and
		/// 0x7c.
		/// </summary>
		[CommandByte(0xA3, 0x84)]
		SET_DEVICE_TIME,

		[CommandByte(0x31, 0x32)]
		GET_DEVICE_TIME,

		[CommandByte(0x26, 0x86)]
		SET_ALARM,

		[CommandByte(0x56, 0x66)]
		CLEAR_ALARM,

		[CommandByte(0x2a, 0x83)]
		SET_DEVICE_ID,

		[CommandByte(0x33, 0x34)]
		GET_DEVICE_ID,

		[CommandByte(0x57, 0x67)]
		CLEAR_DEVICE_ID,

		[CommandByte(0x25, 0x85)]
		SET_DEVICE_TYPE,

		[CommandByte(0x51, 0x61)]
		GET_DEVICE_TYPE,

		[CommandByte(0x55, 0x65)]
		CLEAR_DEVICE_TYPE,

		[CommandByte(0x17, 0x97)]
		GET_PATROLLER_COUNT,

		[CommandByte(0x18, 0x98)]
		SET_PATROLLER_COUNT,

		[CommandByte(0x28, 0x88)]
		SET_PATROLLER_INFO,

		[CommandByte(0x53, 0x63)]
		GET_PATROLLER_INFO,

		[CommandByte(0x58, 0x68)]
		CLEAR_PATROLLER_INFO,

		[CommandByte(0x19, 0x99)]
		GET_ROUTE_COUNT,

		[CommandByte(0x1a, 0x9a)]
		SET_ROUTE_COUNT,

		[CommandByte(0x1b, 0x9b)]
		GET_PLACE_COUNT,

		[CommandByte(0x1c, 0x9c)]
		SET_PLACE_COUNT,

		[CommandByte(0x29, 0x89)]
		SET_PLACE_INFO,

		[CommandByte(0x54, 0x64)]
		GET_PLACE_INFO,

		[CommandByte(0x59, 0x69)]
		CLEAR_PLACE_INFO,

		[CommandByte(0x5a, 0x6a)]
		SET_DEVICE_VERSION,

		[CommandByte(0x5b, 0x6b)]
		GET_DEVICE_VERSION,

		[CommandByte(0x5c, 0x6c)]
		CLEAR_DEVICE_VERSION,

		/// <summary>
		/// Company name and phone take the run 0x11 to 0x16 for set, get and clear, paired with
		/// 0x91 to 0x96.
		/// </summary>
		[CommandByte(0x11, 0x91)]
		SET_COMPANY_NAME,

		[CommandByte(0x12, 0x92)]
		GET_COMPANY_NAME,

		[CommandByte(0x13, 0x93)]
		CLEAR_COMPANY_NAME,

		[CommandByte(0x14, 0x94)]
		SET_COMPANY_PHONE,

		[CommandByte(0x15, 0x95)]
		GET_COMPANY_PHONE,

		[CommandByte(0x16, 0x96)]
		CLEAR_COMPANY_PHONE,
		
		[CommandByte(0x1d, 0x9d)]
		CLEAR_CHIP,

        [CommandByte(0x1e, 0x9e)]
        SET_SIM,

        [CommandByte(0x1f, 0x9f)]
        GET_SIM,

        [CommandByte(0x5e, 0x6e)]
        CLEAR_SIM,

        [CommandByte(0x72, 0x73)]
        SET_SOUND_MODE,

		[CommandByte(0x77, 0x78)]
        GET_SOUND_MODE,

        [CommandByte(0x52, 0x62)]
        GET_CARD_RECORD_DETAIL,

        [CommandByte(0x5d, 0x6d)]
        GET_STATE,

        [CommandByte(0x2F, 0x3F)]
        SET_STATE_UPLOAD_PERIOD,

        [CommandByte(0x5f, 0x6f)]
        GET_STATE_UPLOAD_PERIOD,

        [CommandByte(0x7a, 0x8a)]
        GET_IMEI,

        [CommandByte(0x7b, 0x8b)]
        GET_IMSI,

        [CommandByte(0x7c, 0x8c)]
        GET_ICCID,

    }
}
