/*
 * Exposes a current Entity and returns another INavigable reached through an AttributeDef.
 */
namespace Zalvifen {
    public interface INavigable {
        Entity Location {
            get;
        }
        INavigable NavigateTo(AttributeDef attribute);
    }
}
