/*
 * Exposes a parent Entity and tests for a child by AttributeDef.
 */
namespace Zalvifen {
    public interface ITreeNode {
        Entity ParentNode {
            get;
        }
        bool HasChild(AttributeDef attribute);
    }
}
