/*
 * A tree view node that carries the domain object it shows alongside its text.
 */
using System.Windows.Forms;

namespace Zalvifen {
	public class TreeDataNode : TreeNode {
		public DomainObject data = null;
		
		public TreeDataNode(string text, DomainObject data) {
			Text=text;
			this.data=data;		
		}
		
		public DomainObject Data {
			get {
				return data;
			}
		}
	}
}
