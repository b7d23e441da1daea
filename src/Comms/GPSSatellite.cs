/*
 * Holds the state of one satellite from receiver reports. Position, ephemeris and solution use are
 * written through set, and the other public fields are assigned directly. The constellation is
 * derived from the satellite number alone.
 */
using System;

namespace Comms
{
    public class GPSSatellite
    {
        public enum Constellation : int
        {
            GPS = 1,
            SBAS = 2,
            BEIDOU = 3,
            GALILEO = 4,
            QZSS = 6,
            GLONASS = 7,
        }
        public DateTime lastUpdate;
        public bool ephemeris;
        public bool almanac;
        public bool extradata;
        public bool healthy;
        public UInt32 qualityIndicator;
        public UInt32 dataSource;
        public double elevation;
        public double azimuth;
        public int signalToNoise;
        public int satNumber;
        public bool usedInSolution;
        public byte seen;
        public byte fields;
        /// <summary>
        /// True only when signal-to-noise is above 32 (33 or more), the satellite is used in the
        /// solution and its number is nonzero.
        /// </summary>
        public bool active
        {
            get
            {
                return (
                     (this.signalToNoise > 32)
                     && this.usedInSolution
                     && (this.satNumber != 0)
                     );
            }
        }
        public Constellation constellation
        {
            // Checks run from the highest threshold down, so each range is bounded by the one
            // above. For example, 201 and up is BEIDOU, 183 to 200 is QZSS, 97 to 182 is GALILEO,
            // 65 to 96 is GLONASS, 33 to 64 is SBAS, and anything else, including 0 and negatives,
            // is GPS.
            get
            {
                if (this.satNumber >= 200 + 1) { return Constellation.BEIDOU; }
                if (this.satNumber >= 182 + 1) { return Constellation.QZSS; }
                if (this.satNumber >= 96 + 1) { return Constellation.GALILEO; }
                if (this.satNumber >= 64 + 1) { return Constellation.GLONASS; }
                if (this.satNumber >= 32 + 1) { return Constellation.SBAS; }
                return Constellation.GPS;
            }
        }

        /// <summary>
        /// Writes only these five fields; lastUpdate, signal-to-noise, health and the other fields
        /// keep their previous values.
        /// </summary>
        public void set(int number, double elevation, double azimuth, bool ephemeris, bool usedInSolution)
        {
            this.elevation = elevation;
            this.azimuth = azimuth;
            this.satNumber = number;
            this.ephemeris = ephemeris;
            this.usedInSolution = usedInSolution;
        }
    }
}
