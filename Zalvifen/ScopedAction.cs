/*
 * Views an action through two named parameters, target and root, read from Parameters by those
 * keys.
 */
namespace Zalvifen
{
    public class ScopedAction : ActionWrapper
    {
        public ScopedAction( ActionWrapper action ) : base( ActionWrapper.Unwrap( action ) )           
        {

        }

        public Parameter Target
        {
            get
            {
                return this.Parameters["target"];
            }
            set
            {
                // Setting only changes the given parameter's Alias and does not itself put it into
                // Parameters; a null value throws. Root3 works the same way with "root".
                value.Alias = "target";
            }
        }

        public Parameter Root3
        {
            get
            {
                return this.Parameters["root"];
            }
            set
            {
                value.Alias = "root";
            }
        }
    }

}
