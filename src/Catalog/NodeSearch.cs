/*
 * Looks up a key in a tree of nested node containers by descending into the last smaller-keyed
 * child that is a container.
 */
namespace Catalog {
	using MailDex.Formats;
	
	class NodeSearch {
		/// <summary>
		/// Search a <see cref="NodeContainer"/> for a key.
		/// </summary>
		internal static NodeKey FindNode(NodeContainer layer, ulong rootList) {
			NodeContainer toRecurse = null;
			foreach (NodeKey each in layer.Nodes()) {
				if (rootList == each.Key()) {
					if (each as NodeContainer != null)
						return NodeSearch.FindNode(each as NodeContainer, rootList);
					else
						return each;
				} else if (rootList > each.Key()) {
					toRecurse = each as NodeContainer;
				} else if (rootList < each.Key()) {
					// A larger key ends the scan, so this relies on children being in ascending
					// key order.
					break;
				}
			}
			if (toRecurse != null) {
				return NodeSearch.FindNode(toRecurse, rootList);
			} else {
				return null; // not found
			}
		}
	}
}
