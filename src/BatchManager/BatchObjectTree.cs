/*
 * Keeps BatchObjects in an AVL tree ordered by camera distance, with uniqueId breaking ties, and
 * hands them out through an Iterator nearest-first or, when sortOrder is true, farthest-first.
 * Insert computes and stores each object's distance, links a new leaf and rebalances upward
 * through KeepBalance; Remove and Has search by that stored distance. A sentinel rootNode holds
 * the real root in its left slot, and the shared Node.nil stands for every empty child. Vertex,
 * triangle and node totals follow each insertion and removal so callers can size buffers before
 * iterating.
 */
using System;

namespace BatchManager {
	public class BatchObjectTree {
		public class Node {
			/// <summary>
			/// Shared sentinel for empty children: its height of 0 makes leaf heights and bias work
			/// without null checks. Replace and the rotations write its parent, which lets
			/// KeepBalance start from an emptied slot.
			/// </summary>
			public static readonly Node nil = new Node();
			public int height;
			public Node parent;
			public Node left;
			public Node right;
			public BatchObject obj;

			public Node() : this(0) {
				parent = null;
			}

			public Node(int height) {
				this.height = height;
				this.left = nil;
				this.right = nil;
			}

			public Node(Node parent, BatchObject obj) : this(1) {
				this.parent = parent;
				this.obj = obj;
			}

			public void MakeHeight() {
				this.height = 1 + (this.left.height > this.right.height ? this.left.height : this.right.height);
			}

			/// <summary>
			/// Left height minus right height; KeepBalance rotates when this reaches 2 or -2.
			/// </summary>
			public int bias {
				get {
					return this.left.height - this.right.height;
				}
			}
		}

		/// <summary>
		/// Walks the tree through the two supplied functions; isEnd is true until First is read and
		/// again once Next runs past the last node.
		/// </summary>
		public class Iterator {
			private Func<Node> firstNode;
			private Func<Node, Node> nextNode;
			private Node current;

			public Iterator(Func<Node> first, Func<Node, Node> next) {
				this.firstNode = first;
				this.nextNode = next;
			}

			public bool isEnd {
				get {
					return current == null;
				}
			}
			public BatchObject First {
				get {
					current = firstNode();
					return current != null? current.obj : null;
				}
			}
			public BatchObject Next {
				get {
					if (current != null) {
						current = nextNode(current);
					}
					return current != null? current.obj : null;
				}
			}
		}

		private UnityEngine.Camera m_BatchingCamera;
		/// <summary>
		/// Sentinel above the tree: the real root is its left child, so Replace treats the root
		/// like any other child and the successor walks stop on reaching it.
		/// </summary>
		private Node rootNode = new Node();
		private BatchObject m_TreeRoot;
		private BatchObject m_DrawRoot;

		private int m_VertexCount;
		private int m_TriangleCount;
		private bool m_SortOrder;

		public BatchObjectTree(UnityEngine.Camera batchingCamera, bool sortOrder) {
			m_BatchingCamera = batchingCamera;
			m_SortOrder = sortOrder;
		}

		public UnityEngine.Camera batchingCamera {
			get {
				return m_BatchingCamera;
			}
		}

		public int vertexCount {
			get {
				return m_VertexCount;
			}
		}

		public void vertexUpdate(int cnt) {
			m_VertexCount = cnt;
		}

		public int triangleCount {
			get {
				return m_TriangleCount;
			}
		}

		public void triangleUpdate(int cnt) {
			m_TriangleCount = cnt;
		}

		public int nodeCount {
			get {
				return m_NodeCount;
			}
		} private int m_NodeCount;

		private bool Compare(float a, float b) {
			return m_SortOrder? (a >= b) : (a <= b);
		}

		public bool Has(BatchObject batchObject) {
			return FindNode(batchObject) != null;
		}

		/// <summary>
		/// Orthographic depth is the offset from the camera projected onto its forward axis; perspective
		/// uses straight-line distance to the camera.
		/// </summary>
		private float CalcDistance(BatchObject obj) {
			float dist = 0;
			if (m_BatchingCamera.orthographic) {
				dist = UnityEngine.Vector3.Dot(obj.Position - m_BatchingCamera.transform.position, m_BatchingCamera.transform.forward);
			} else {
				dist = UnityEngine.Vector3.Distance(obj.Position, m_BatchingCamera.transform.position);
			}
			return dist;
		}

		/// <summary>
		/// sortOrder true walks in-order from right to left, largest distance first; false walks
		/// left to right, smallest first.
		/// </summary>
		public Iterator CreateIterator() {
			if (m_SortOrder) {
				return new Iterator (
					() => DesecntFirst(),
					(Node it) => DescentNext(it)
				);
			} else {
				return new Iterator (
					() => AscentFirst(),
					(Node it) => AscentNext(it)
				);
			}
		}

		private Node DesecntFirst() {
			return rootNode.left == Node.nil? null : Max(rootNode.left);
		}

		private Node AscentFirst() {
			return rootNode.left == Node.nil? null : Min(rootNode.left);
		}

		/// <summary>
		/// In-order predecessor: the largest node of the left subtree, else the first ancestor
		/// reached from its right side; climbing to rootNode means none remains and yields null.
		/// </summary>
		private Node DescentNext(Node it) {
			if (it.left != Node.nil) {
				it = Max(it.left);
			} else if (it.parent != null) {
				for (; it.parent != rootNode && it.parent.left == it; it = it.parent) ;
				it = it.parent != rootNode? it.parent : null;
			} else {
				it = null;
			}
			return it;
		}

		private Node AscentNext(Node it) {
			if (it.right != Node.nil) {
				it = Min(it.right);
			} else if (it.parent != null) {
				for (; it.parent != rootNode && it.parent.right == it; it = it.parent) ;
				it = it.parent != rootNode? it.parent : null;
			} else {
				it = null;
			}
			return it;
		}

		public void Insert(BatchObject obj) {
			Node parent = rootNode;
			Node cur = rootNode.left;
			bool dir = false;

			// Distance is recomputed from the camera and stored on obj before the search, even
			// when obj turns out to be a duplicate.
			obj.distance = CalcDistance(obj);

			// Descends by distance, then uniqueId; an object equal on both is already present and
			// the method returns without counting it. With root 5 whose right child is 9, a new 7
			// goes right at 5, then left at 9, becoming 9's left leaf.
			while (cur != Node.nil) {
				float curdist = cur.obj.distance;

				parent = cur;
				if (obj.distance < curdist) {
					cur = cur.left;
					dir = false;
				} else if (obj.distance > curdist) {
					cur = cur.right;
					dir = true;
				} else {
					if (obj.uniqueId < cur.obj.uniqueId) {
						cur = cur.left;
						dir = false;
					} else if (obj.uniqueId > cur.obj.uniqueId) {
						cur = cur.right;
						dir = true;
					} else {
						return;
					}
				}
			}

			if (!dir) {
				parent.left = new Node(parent, obj);
				KeepBalance(parent.left, false);
			} else {
				parent.right = new Node(parent, obj);
				KeepBalance(parent.right, false);
			}
				
			// Totals grow only on a real insertion, so they stay equal to the sums over stored
			// objects.
			m_VertexCount += obj.Vertices.Length;
			m_TriangleCount += obj.Triangles.Length;	
			m_NodeCount++;
		}

		public void Remove(BatchObject obj) {
			// The search uses obj.distance as Insert last stored it; it is not recomputed here.
			Node child = FindNode(obj);

			if (child != null) {
				m_VertexCount -= child.obj.Vertices.Length;
				m_TriangleCount -= child.obj.Triangles.Length;				
				m_NodeCount--;
				if (child.left == Node.nil) {
					Replace(child, child.right);
					KeepBalance(child.right, true);
				} else {
					// Left subtree present: its largest node copies its object into child, and
					// that node, which has no right child, is unlinked in its place; rebalancing
					// starts from the slot it left.
					Node the_max = Max(child.left);
					child.obj = the_max.obj;
					Replace(the_max, the_max.left);
					KeepBalance(the_max.left, true);
				}
			}
		}

		private Node FindNode(BatchObject obj) {
			Node cur = rootNode.left;
			while (cur != Node.nil) {
				float curdist = cur.obj.distance;

				if (obj.distance < curdist) {
					cur = cur.left;
				} else if (obj.distance > curdist) {
					cur = cur.right;
				} else {
					if (obj.uniqueId < cur.obj.uniqueId) {
						cur = cur.left;
					} else if (obj.uniqueId > cur.obj.uniqueId) {
						cur = cur.right;
					} else {
						return cur;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Puts v in u's slot under u's parent and points v back at it; v may be nil, whose parent
		/// is then set for KeepBalance.
		/// </summary>
		private void Replace(Node u, Node v) {
			Node parent = u.parent;
			if (parent.left == u) parent.left = v;
			else parent.right = v;
			v.parent = parent;
		}

		/// <summary>
		/// The right child becomes the subtree root; v's height is fixed before grand_child's
		/// because grand_child's now depends on it.
		/// </summary>
		private Node RotateLeft(Node v) {
			Node grand_child = v.right;
			Replace(v, grand_child);
			v.right = grand_child.left;
			grand_child.left.parent = v;
			grand_child.left = v;
			v.parent = grand_child;
			v.MakeHeight();
			grand_child.MakeHeight();
			return grand_child;
		}

		private Node RotateRight(Node u) {
			Node grand_child = u.left;
			Replace(u, grand_child);
			u.left = grand_child.right;
			grand_child.right.parent = u;
			grand_child.right = u;
			u.parent = grand_child;
			u.MakeHeight();
			grand_child.MakeHeight();
			return grand_child;
		}

		private Node RotateLR(Node t) {
			RotateLeft(t.left);
			return RotateRight(t);
		}

		private Node RotateRL(Node t) {
			RotateRight(t.right);
			return RotateLeft(t);
		}

		/// <summary>
		/// Walks up from t, rebuilding heights and rotating where bias hits 2 or -2. On insert the
		/// side t sits on grew, on delete the other side shrank, so both cases check the same heavy
		/// side. The loop ends at the root or once a subtree's height is unchanged, since nothing
		/// above can then change.
		/// </summary>
		private void KeepBalance(Node t, bool isDelete) {
			bool delete_chk = !isDelete;

			for (; t.parent != rootNode; t = t.parent) {
				Node parent = t.parent;
				int height = parent.height;

				if ((parent.left == t) == delete_chk) {
					if (parent.bias == 2) {
						// Single right rotation when the left child leans left or is even; a
						// right-leaning left child needs the double LR rotation.
						if (parent.left.bias >= 0) {
							parent = RotateRight(parent);
						} else {
							parent = RotateLR(parent);
						}
					} else {
						parent.MakeHeight();
					}
				} else {
					if (parent.bias == -2) {
						if (parent.right.bias <= 0) {
							parent = RotateLeft(parent);
						} else {
							parent = RotateRL(parent);
						}
					} else {
						parent.MakeHeight();
					}
				}
				// parent is the subtree root after any rotation, so this compares the subtree's
				// height before and after.
				if (height == parent.height) {
					break;
				}
			}
		}

		private Node Max(Node t) {
			for (; t.right != Node.nil; t = t.right)
				;
			return t;
		}

		private Node Min(Node t) {
			for (; t.left != Node.nil; t = t.left)
				;
			return t;
		}
	}
}
