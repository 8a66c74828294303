/*
 * Declares correction kinds, a correction record struct, and weekday ordinals.
 */
namespace birthData.Gen_Classes {
    public enum CorrectionType {
        NONE,
        WARTIME,
        DST,
        BOTH
    }

    public struct correction {
        public CorrectionType correctiontype;
        public string latt;
        public string longt;
        public string zone;
        public double crtime;
    }

    public enum weekdaytoNumber {
        FIRST,
        SECOND,
        THIRD,
        FOURTH,
        /// <summary>
        /// LAST is set to 3, the same value as FOURTH, so the two can't be told apart once stored.
        /// </summary>
        LAST = 3
    }
}
