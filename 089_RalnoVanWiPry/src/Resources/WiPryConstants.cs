/*
 * Collects the fixed numbers for sweep point counts, radio register defaults and limits, frequency
 * bounds, the packet start byte, response codes, USB identifiers and endpoints, and challenge
 * seeds. Several of them derive from one another, as the arithmetic below shows.
 */
namespace RalnoVan.WiPry.Resources {
    public static class WiPryConstants {
        /// <summary>
        /// The point counts rise in steps of 256: 256, then 512 = 2 × 256, then 768 = 3 × 256.
        /// </summary>
        public const int TWO_FOUR_GHZ_DATA_POINT = 256;
		public const int FIVE_GHZ_DATA_POINT = 512;
		public const int SIX_GHZ_DATA_POINT = 768;
		public const int MAX_WIPRY_DATA_COUNT_PER_SPAN = 256;
		public const double MAX_WIPRY_FREQUENCY_SPAN_MHZ = 100;
		/// <summary>
		/// 4096 is 16 × 256, that is, 16 spans of MAX_WIPRY_DATA_COUNT_PER_SPAN points, the same
		/// count as the 16 PAGE entries in SETTINGS_IOS2DEV.
		/// </summary>
		public const int MAX_WIPRY_DATA_POINT = 4096;
		/// <summary>
		/// This follows from the constants below: 26,000,000 / 262144 × (256 + 255) × 2^3 ≈ 99.18
		/// Hz × 511 × 8 ≈ 405,457 Hz. For comparison, 100 MHz over 256 points is 390,625 Hz per
		/// point, which is under this limit.
		/// </summary>
		public const float MAX_REGISTER_SUPPORTED_STEP_SIZE_KHZ = 405.457f;
		public const int EQUATION_ADDITION_FACTOR = 256;
		public const int MANTISSA_MAX_VALUE = 255;
		public const int EXPONENT_MAX_VALUE = 3;
		public const float EQUATION_FACTOR_TWO_POWER_EIGHTEEN = 262144f;

		public const byte START_OF_PACKET = 0xaa;

		/// <summary>
		/// Equals the SizeConst of 1 on SPECTRUM_DATA_UNION.SpectrumData.
		/// </summary>
		public const int SPECTRUM_DATA_COUNT = 0x01;

		public const ushort USB_VENDOR_ID = 0x26ae;
		public const ushort USB_PRODUCT_ID = 0x000c;

		public const byte HEADER_DEV2IOS_RESPONSE_VALID = 0x53; // 'S'
		public const byte HEADER_DEV2IOS_RESPONSE_INVALID = 0x35; // '5'

		/// <summary>
		/// These are two 16-bit values; CHALLENGE_SEED has 16 entries, the same count as the
		/// 16-byte Challenge and Response arrays.
		/// </summary>
		public const ushort CHALLENGE_DECRYPT_ROUND_SEED_START = 0x81A7;
		public const ushort CHALLENGE_ROUND_SEED_STEP = 0x61C9;
		public static readonly ushort[] CHALLENGE_SEED = {
			0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000,
			0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000, 0x0000
		};

		/// <summary>
		/// 0x100 = 256 and 0x200 = 512 equal the 2.4 and 5 GHz data point counts above; 0x40 = 64,
		/// and 512 / 64 = 8.
		/// </summary>
		public const ushort DEFAULT_TWO_FOUR_GHZ_SWEEP_POINTS_COUNT = 0x100;
		public const ushort DEFAULT_FIVE_GHZ_SWEEP_POINTS_COUNT = 0x200;
		public const ushort DEFAULT_FIVE_SIX_GHZ_PAGE_SWEEP_POINTS_COUNT = 0x40;

		public const byte LOCAL_OSCILLATOR_POWER = 0x03;
		public const byte LOCAL_OSCILLATOR_RDIV_TWO_GHZ = 0x10;
		public const byte LOCAL_OSCILLATOR_RDIV_FIVE_SIX_GHZ = 0x0a;

		public const byte BASE_FREQUENCY_REGISTER_MASK = 0xFF;
		public const byte CHANNEL_SPACE_EXPONENT_REGISTER_DEFAULT_VALUE = 0x20;
		public const byte CHANNEL_SPACE_MANTISSA_REGISTER_MAX_VALUE = 0xFF;
		public const byte FILTER_BW_REGISTER_DEFAULT_VALUE = 0x0F;
		public const byte FILTER_BW_REGISTER_EXPONENT_MANTISSA_MAX_VALUE = 0x03;
		public const byte FREQUENCY_SENTHESIZER_REGISTER1_DEFAULT_VALUE = 0x07;
		public const byte FREQUENCY_SENTHESIZER_REGISTER0_DEFAULT_VALUE = 0x00;
		public const byte MODEM_CONFIG_REGISTER3_DEFAULT_VALUE = 0x7a;
		public const byte MODEM_CONFIG_REGISTER2_DEFAULT_VALUE = 0x03;

		public const int BASE_FREQUENCY_MIN_MHZ = 779;
		public const int BASE_FREQUENCY_THRESHOLD_MHZ = 800;
		public const int BASE_FREQUENCY_MAX_MHZ = 928;
		public const int ALT_BASE_FREQUENCY_THRESHOLD_MHZ = 390;
		public const double CRYSTAL_FREQUENCY_HZ = 26000000;

		/// <summary>
		/// By USB convention the high bit of an endpoint address marks its direction: 0x84 is IN
		/// endpoint 4, device to host, and 0x03 is OUT endpoint 3, host to device.
		/// </summary>
		public const byte USB_ENDPOINT_IN = 0x84;
		public const byte USB_ENDPOINT_OUT = 0x03;
	}
}
