/*
 * A node that holds child nodes, so containers can nest. Nodes() creates an empty list on first
 * read if none was set.
 */
namespace MailDex.Formats {
	using System.Collections.Generic;
	using Catalog;

	internal class NodeContainer : NodeKey {
		List<NodeKey> nodes;

		internal List<NodeKey> Nodes() {
			if (nodes == null) {
				nodes = new List<NodeKey>();
			}
			return nodes;
		}
		internal void SetNodes(List<NodeKey> value) {
			nodes = value;
		}

		public NodeContainer() {
		}
	}
}
