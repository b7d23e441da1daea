using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Comms
{
    /// <summary>
    /// An encoded information structure about a satellite position.
    /// </summary>
    public class SatCord
    {
        /// <summary>
        /// The underlying satellite position encoded raw data store.
        /// </summary>
        private UInt32 raw;
        /// <summary>
        /// An encoded information structure about a satellite position.
        /// </summary>
        /// <param name="tDelta">The time since the last satellite position update in seconds.</param>
        /// <param name="azimuth">The satellite's available azimuth position, in degrees.</param>
        /// <param name="elevation">The satellite's available elevation, in degrees.</param>
        /// <param name="active">If the satellite is currently being used for solution.</param>
        public SatCord(int tDelta, float azimuth, float elevation, bool active)
        {
            // Angles are stored in half-degree steps; for example 123.4° gives 246.8, which rounds
            // to 247 and is truncated to 246.
            UInt32 arnd = (uint)Math.Round(azimuth * 2, 1);
            UInt32 ernd = (uint)Math.Round(elevation * 2, 1);
            // Bit layout: bit 31 is active, bits 18 to 30 are the time delta, bits 8 to 17 are
            // azimuth*2 and bits 0 to 7 are elevation*2. Elevation must stay below 127.5° so that
            // it never sets all ones in the low byte.
            raw = (UInt32) (active ? uMask : 0) | (((UInt32)tDelta) << tShift & tMask) | arnd << aShift & aMask | (ernd) << eShift & eMask;
        }
        /// <summary>
        /// An encoded information structure about a satellite position - to write a time discontinuity for graphing purposes.
        /// </summary>
        /// <param name="tDelta">The time since the last satellite position update in seconds.</param>
        public SatCord(int tDelta)
        {
            // An all-ones elevation byte marks a discontinuity record; the time delta is shifted
            // above the marker bits and then ORed with the marker.
            raw = (uint)(tDelta << aShift) | eMask;
        }
        #region Masking Values
        /// <summary>
        /// Masks for accessing each field of data stored.
        ///     azimuth data, value*2
        ///     elevation data, value*2
        ///     tDelta since last update, unit: seconds
        ///     is active flag, bool
        /// </summary>
        private static UInt32 uMask = 0x80000000,tMask = 0x7FFC0000,aMask = 0x0003FF00,eMask = 0x000000FF;
        /// <summary>
        /// The right bitshift required to extract the various fields.
        /// </summary>
        private static byte tShift = 18, aShift = 8, eShift = 0;
        #endregion
        /// <summary>
        /// The satellite is actively being used in the time solution now.
        /// </summary>
        public bool active
        {
            get
            {
                return (raw & uMask) == uMask;
            }
            set
            {
                if (value == true)
                {
                    raw |= uMask;
                }
                else
                {
                    raw &= ~uMask;
                }
            }
        }
        /// <summary>
        /// Extract the azimuth data pair from the raw store.
        /// </summary>
        public float azimuth 
        { 
            get 
            { 
                return ((float)((raw & aMask) >> aShift) /2); 
            }
            set
            {
                int val = (int)Math.Round(value * 2, 1);
                // Clearing keeps the time and elevation but drops the active bit, so setting
                // azimuth also clears active.
                raw &= tMask | eMask;
                raw |= (UInt32)(val<<aShift) & aMask;
            } 
        }
        /// <summary>
        /// Extract the elevation data pair from the raw store.
        /// </summary>
        public float elevation 
        {
            get
            {
                return ((float)((raw & eMask) >> eShift) / 2);
            }
            set
            {
                int val = (int)Math.Round(value * 2, 1);
                raw &= tMask | aMask;
                raw |= (UInt32)(val << eShift) & eMask;
            }
        }
        /// <summary>
        /// Extract the frame-difference data pair from the raw store.
        /// </summary>
        public int tdelta 
        {
            get
            {
                // For discontinuity records the raw value above the low marker bits is
                // returned.
                if ((raw & eMask) == eMask) // frame-discontinuity
                {
                    return (int)(raw >> aShift);
                }
                else // standard satellite position
                {
                    return (int)((raw & tMask) >> tShift);
                }
            }
            set
            {
                // This also clears the active bit.
                raw &= eMask | aMask;
                raw |= (UInt32)(value<<tShift) & tMask;
            }
        }
        /// <summary>
        /// Test if this position update was a 'fill' of a stale satellite record, to preserve linear time discontinuities.
        /// </summary>
        public UInt32 discontinuity
        {
            get
            {
                if ((raw & eMask) == eMask) // frame-discontinuity
                {
                    return (UInt32)(raw >> eShift);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Convert a ° angle to it's radians value;
        /// </summary>
        /// <param name="degrees">The value in ° to convert to rad</param>
        /// <returns>Radians value of the input.</returns>
        private static double deg_rad(double degrees) {
            return degrees*Math.PI / 180;
        }
        /// <summary>
        /// Find the horizontal position on the display for this encoded sat.
        /// </summary>
        /// <param name="width">The width of the display.</param>
        /// <returns></returns>
        public double x(double width) {
            double width12 = width / 2;
            // The azimuth and elevation getters already divide by 2, so the values are used as
            // they are here. The radius is (90 - elev)/91, so the horizon lands just
            // inside the edge.
            double ret = (Math.Sin( deg_rad( azimuth ) ) * ((90 - elevation) / 91))*width12 + width12;
            return ret;
        }
        /// <summary>
        /// Find the vertical position on the display for this encoded sat.
        /// </summary>
        /// <param name="height">The height of the display.</param>
        /// <returns></returns>
        public double y(double height) {
            double height12 = height / 2;
            return (-Math.Cos(deg_rad(azimuth)) * ((90 - elevation) / 91)) * height12 + height12;
        }
    }

    /// <summary>
    /// A history of positions of a single satellite on the time display
    /// </summary>
    public sealed class GPSSatelliteTrail : IEnumerable
    {
        /// <summary>
        /// Control the total length if data samples to hold in a trail.
        /// </summary>
        private static int MaxTrailLength = 2500;

        /// <summary>
        /// Provide forward iteration, starting at the most recent piece of data.
        /// </summary>
        private GPSSatelliteTrail.Enumerator GetEnumerator() { return new Enumerator(trail, head, GPSSatelliteTrail.MaxTrailLength); }
        System.Collections.IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        /// <summary>
        /// Provide forward iteration, starting at the most recent piece of data.
        /// </summary>
        public sealed class Enumerator : IEnumerator
        {
            private List<SatCord> trail;
            private int marker = -1, head = -1, max = -1;
            public Enumerator(List<SatCord> trail, int head, int max) { this.max = max; this.head = head; this.trail = trail; marker = -1; }
            public bool MoveNext() {
                if (marker == -1)
                {
                    if (trail.Count == 0) { return false; }
                    // While the ring is not yet full the oldest item is at index 0; once full it
                    // is at head.
                    if (trail.Count < max) { marker = 0; } else { marker = head; }
                }
                else
                {
                    marker++;
                    if (marker == max) { marker = 0; }
                    // Stops on coming back round to head, so each item is visited once.
                    if (marker == head) { return false; }
                }
                return true;
            }
            public void Reset() { marker = -1; }
            object IEnumerator.Current { get { return Current; } }
            private SatCord Current
            {
                get
                {
                    try
                    {
                        return trail[marker];
                    }
                    catch (IndexOutOfRangeException)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
        }

        /// <summary>
        /// The last update was the start time for this trail.
        /// </summary>
        private DateTime lastUpdate = DateTime.MinValue;
        /// <summary>
        /// The update when the satellite first appeared in available view.
        /// </summary>
        private DateTime firstSample = DateTime.MinValue;
        /// <summary>
        /// The first sample time when this satelite was first in view
        /// </summary>
        public DateTime FirstSample
        {
            get { return firstSample; }
        }

        /// <summary>
        /// The constellation to which this satellite trail belongs.
        /// </summary>
        public GPSSatellite.Constellation constellation;

        /// <summary>
        /// The current head of the list - to start forward enumeration from.
        /// </summary>
        private int head = 0;
        /// <summary>
        /// The actual trail of satellite data points.
        /// </summary>
        private List<SatCord> trail = new List<SatCord>();

        /// <summary>
        /// Update the current satellite trail information and satellite position.
        /// </summary>
        /// <param name="sat">The current satellite whos position to append to the trail.</param>
        /// <returns>If the update came from an uninterupted period of time. Useful for checking discontinuity positions of the trail.</returns>
        public bool update(GPSSatellite sat)
        {
            float azimuth = (float)sat.azimuth, elevation = (float)sat.elevation;
            // Check if the position has changed significantly.
            bool newtime = false, newsat = true;
            DateTime now = DateTime.Now;
            if (lastUpdate == DateTime.MinValue) { lastUpdate = now; firstSample = now; }
            int timediff = (int)(now - lastUpdate).TotalSeconds;
            if (trail.Count > 0)
            {
                float adiff = Math.Abs(azimuth - trail.Last().azimuth);
                float ediff = Math.Abs(elevation - trail.Last().elevation);
                // Check if the update is for a new period.
                if (timediff > 60 || ediff > 2 || adiff > 2)
                {
                    newtime = true;
                }
                else if ((ediff < 2) == (adiff < 2))  // no notable movement - but be careful of 359.99 -> 0 movements.
                {
                    newsat = false;
                }
            }
            lastUpdate = now;
            constellation = sat.constellation;
            
            if (!newsat) { return true; } // don't update - if the position is poorly defined.

            // 0x3FFF is the limit used here for the delta; any larger gap is recorded as a break
            // instead.
            if (newtime || (timediff > 0x3FFF && trail.Count > 0))
            {
                // Write a record of a missing frame, then start appending x,y values.
                add(new SatCord(timediff));
                timediff = 0;
            }
            add(new SatCord(timediff, azimuth, elevation, sat.active));

            return !newtime;
        }
        /// <summary>
        /// Update the trail, based on the direction passed.
        /// </summary>
        /// <param name="cord"></param>
        private void add(SatCord cord)
        {
            if (trail.Count < GPSSatelliteTrail.MaxTrailLength) {
                trail.Add(cord);
            } else {
                // Overwriting the oldest entry moves the first-sample time forward by that entry's
                // delta, so it keeps matching the oldest point still held.
                firstSample += TimeSpan.FromSeconds((double)trail[head].tdelta);
                trail[head] = cord;
            }
            // Head is the next slot to write, which is also the oldest slot once the list holds
            // MaxTrailLength items.
            head = (head+1) % GPSSatelliteTrail.MaxTrailLength;
        }
    }
}
