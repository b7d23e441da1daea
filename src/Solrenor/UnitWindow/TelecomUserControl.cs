/*
 * Base for telecom sub-tabs: passes a null config and ignores mode changes unless overridden.
 */
namespace Solrenor.UnitWindow
{
    internal class TelecomUserControl : UserTabControl
    {
        public TelecomUserControl() : base(null)
        {
        }

        public virtual void Set_T1J1E1(TelecomPort.T1J1E1 mode)
        {
        }
    }
}
