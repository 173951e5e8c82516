/*
 * Routes the effect name "PelveBex.BorderlessEntryEffect" to whichever platform effect registers
 * under that name.
 */
using Xamarin.Forms;

namespace PelveBex.Effects
{
    public class BorderlessEntryEffect : RoutingEffect
    {
        public BorderlessEntryEffect() : base("PelveBex.BorderlessEntryEffect")
        {
        }
    }
}
