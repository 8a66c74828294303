/*
 * Enumerations for chart, naming, language, ayanamsa and tool choices; only the two ayanamsa enums
 * set explicit values, covering 256 to 263.
 */
namespace birthData.Models {

	public enum chartstyle {
		North,
		South,
		Bangla
	}

	public enum ShortName {
		Short,
		VeryShort
	}

	public enum language {
		English,
		Hindi,
		Punjabi,
		Gujarati,
		Marathi,
		Bengali,
		Oriya,
		Kannad,
		Malayalam,
		Tamil,
		Telegu,
		French,
		German,
		Urdu
	}

	/// <summary>
	/// Ayanamsa and Ayan give the same eight values different names and order, e.g. ayanKP and KP_
	/// are both 258, so casts between them keep the meaning.
	/// </summary>
	public enum Ayanamsa { ayanNCLahari = 256, ayanSriSanatan = 261, ayanKP = 258, ayanKP2 = 259, ayanBVRaman = 257, ayanManu = 262, ayanSayan = 260, ayanSPS = 263 };

	public enum Ayan {
		NC_Lahari = 256,
		BV_Raman = 257,
		KP_ = 258,
		KP_2 = 259,
		Sayan_ = 260,
		Sri_Sanatan = 261,
		Manu_ = 262,
		SPS_ = 263
	}

    public enum Tooltype {
        planetposition,
        lagnachart,
        hora,
        moonchart,
        sunchart,
        houseposition,
        Aspects,
        NaisargikMaitri,
        TatkalikMaitri,
        PanchdaMaitri,
        Dasha,
        jaminiDasha,
        YoginiDasha,
        LagnaChartDetailed,
        Sbc,
        TransitChart,
        TransitOnLagna
    }
}
