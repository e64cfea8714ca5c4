// Stand-in for Syncfusion.Windows.Forms.Tools.TreeViewAdv and Syncfusion.Drawing, the third-party tree
// view that the control is built on, with the members the control uses. It builds on the framework's
// TreeView: each node's CustomControl stands on its row, right of its text; the style members are kept
// and a plain tree look is drawn.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Drawing
{
	public enum GradientStyle
	{
		None
	}

	/// <summary>A brush of the tree's look; the plain look here draws with the framework's colours.</summary>
	public class BrushInfo
	{
		public BrushInfo()
		{
		}

		public BrushInfo(GradientStyle style, Color foreColor, Color backColor)
		{
		}
	}
}

namespace Syncfusion.Windows.Forms.Tools
{
	public delegate void TreeNodeAdvEventHandler(object sender, TreeNodeAdvEventArgs e);

	public class TreeNodeAdvEventArgs : System.EventArgs
	{
		public TreeNodeAdvEventArgs(TreeNodeAdv node)
		{
			Node = node;
		}

		public TreeNodeAdv Node { get; private set; }
	}

	public enum PredefinedPrimitiveTypes
	{
		CheckBox,
		Text,
		GlyphButton,
		FocusText
	}

	/// <summary>A part of a node's row; the framework's tree view lays out its rows itself.</summary>
	public class TreeNodePrimitive
	{
		public TreeNodePrimitive(int position, PredefinedPrimitiveTypes type)
		{
		}
	}

	public class TreeNodeAdvStyleInfo
	{
		public bool EnsureDefaultOptionedChild { get; set; }
		public bool InteractiveCheckBox { get; set; }
		public bool ShowCheckBox { get; set; }
		public bool ShowOptionButton { get; set; }
		public bool ThemesEnabled { get; set; }
	}

	public class StyleNamePair
	{
		public StyleNamePair(string name, TreeNodeAdvStyleInfo style)
		{
		}
	}

	/// <summary>The help text and tool tip boxes of the tree.</summary>
	public class TreeTextControl : Label
	{
		public BrushInfo BackgroundColor { get; set; }
	}

	public class TreeNodeAdv : TreeNode
	{
		public TreeNodeAdv(string text) : base(text)
		{
			Primitives = new List<TreeNodePrimitive>();
		}

		public bool HasChildren
		{
			get { return Nodes.Count > 0; }
		}

		/// <summary>A control that stands on this node's row, right of its text.</summary>
		public Control CustomControl { get; set; }

		/// <summary>The row's height.</summary>
		public int Height { get; set; }

		public List<TreeNodePrimitive> Primitives { get; private set; }
	}

	public class TreeViewAdv : TreeView, ISupportInitialize
	{
		public TreeViewAdv()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BaseStylePairs = new List<StyleNamePair>();
			HelpTextControl = new TreeTextControl();
			ToolTipControl = new TreeTextControl();
		}

		/// <summary>Raised once for each node whose check changed.</summary>
		public new event TreeNodeAdvEventHandler AfterCheck;

		public BrushInfo BackgroundColor { get; set; }
		public List<StyleNamePair> BaseStylePairs { get; private set; }
		public Border3DStyle Border3DStyle { get; set; }
		public TreeTextControl HelpTextControl { get; private set; }
		public TreeTextControl ToolTipControl { get; private set; }
		public BrushInfo SelectedNodeBackground { get; set; }
		public bool ThemesEnabled { get; set; }
		public bool TransparentControls { get; set; }

		/// <summary>With interactive check boxes, a node's children follow its check.</summary>
		public bool InteractiveCheckBoxes { get; set; }

		public bool ShowCheckBoxes
		{
			get { return CheckBoxes; }
			set { CheckBoxes = value; }
		}

		/// <summary>Every checked node, companies and folders, in tree order.</summary>
		public ArrayList CheckedNodes
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach (TreeNodeAdv node in AllNodes(Nodes))
				{
					if (node.Checked)
					{
						list.Add(node);
					}
				}
				return list;
			}
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			TreeNodeAdv node = (TreeNodeAdv)e.Node;
			if (AfterCheck != null)
			{
				AfterCheck(this, new TreeNodeAdvEventArgs(node));
			}
			if (InteractiveCheckBoxes)
			{
				foreach (TreeNode child in node.Nodes)
				{
					if (child.Checked != node.Checked)
					{
						child.Checked = node.Checked;
					}
				}
			}
		}

		protected override void OnAfterExpand(TreeViewEventArgs e)
		{
			base.OnAfterExpand(e);
			LayoutCustomControls();
		}

		protected override void OnAfterCollapse(TreeViewEventArgs e)
		{
			base.OnAfterCollapse(e);
			LayoutCustomControls();
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			if (m.Msg == 0x000F) // WM_PAINT: rows may have moved
			{
				LayoutCustomControls();
			}
		}

		/// <summary>Puts each node's custom control on its row, and hides those of hidden rows.</summary>
		private void LayoutCustomControls()
		{
			foreach (TreeNodeAdv node in AllNodes(Nodes))
			{
				if (node.Height > ItemHeight)
				{
					ItemHeight = node.Height;
				}
				Control control = node.CustomControl;
				if (control == null)
				{
					continue;
				}
				if (control.Parent != this)
				{
					Controls.Add(control);
				}
				bool visible = node.IsVisible;
				if (visible)
				{
					control.Location = new Point(node.Bounds.Right + 4, node.Bounds.Top);
				}
				control.Visible = visible;
			}
		}

		private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				yield return node;
				foreach (TreeNode child in AllNodes(node.Nodes))
				{
					yield return child;
				}
			}
		}
	}
}
