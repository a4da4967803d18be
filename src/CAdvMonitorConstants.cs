/*
 * Adds nothing to the MCCSConstants base beyond a parameterless constructor.
 */
using ServiceLibrary;

namespace GfxUI
{
    public class CAdvMonitorConstants : MCCSConstants
    {
        public CAdvMonitorConstants()
        {
        }
        
    }
}
