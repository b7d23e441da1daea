/*
 * Product variant that differs from the base only by reporting a GNSS receiver.
 */
using KAV;
using Solrenor.UnitWindow;
using Comms;

namespace Solrenor.ProductCodes
{
    class OSA_52 : SpecificProduct
    {

        public override Receiver GetGNSSType()
        {
            return Receiver.GNSS;
        }
    }
}
