/*
 * Adds remote-work and annual-overtime-limit values to a work day. Its DzienPracyExt record is
 * looked up once in the constructor. When no record exists, PracaZdalna reads false, the overtime
 * reads Time.Zero, and setting the overtime does nothing.
 */
using dorbenor.timetracking.Model;
using Soneta.Business;
using Soneta.Kalend;
using Soneta.Types;

namespace dorbenor.timetracking.Extender
{
    public class DzienPracyExExtender
    {
        [Context]
        public Session Session { get; set; }


        public DzienPracyExExtender(DzienPracy dzienPracy)
        {
            // Looked up once per extender, so a record created later for the same day is not seen
            // by this instance.
            DzienPracyExt = DzienPracyExt.GetDzienPracyExt(dzienPracy);
        }

        private DzienPracyExt DzienPracyExt;

        public bool PracaZdalna
        {
            get
            {
                return DzienPracyExt != null ? DzienPracyExt.PracaZdalna : false;
            }
        }

        public Time NadgodzinyDoLimituRocznego
        {
            get
            {
                if (DzienPracyExt != null)
                {
                    return DzienPracyExt.NadgodzinyDoLimituRocznego;
                }
                return Time.Zero;
            }
            set
            {
                // Without a record the assigned value is dropped, so reading it back still gives
                // Time.Zero.
                if (DzienPracyExt != null)
                {
                    DzienPracyExt.NadgodzinyDoLimituRocznego = value;
                }
            }
        }
    }
}
