// Stand-in for the XPExplorerBar library (not served by any registry): only the members this program uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace XPExplorerBar
{
	/// <summary>
	/// A scrolling side bar that stacks its expandos top to bottom, each at the full width less
	/// a margin on either side.
	/// </summary>
	public class TaskPane : System.Windows.Forms.Panel, ISupportInitialize
	{
		private const int MARGIN = 12;
		private ExpandoCollection _expandos;
		private bool _initialising;

		public TaskPane()
		{
			_expandos = new ExpandoCollection(this);
			InitializeComponent();
		}

		public ExpandoCollection Expandos
		{
			get { return _expandos; }
		}

		public void BeginInit()
		{
			_initialising = true;
		}

		public void EndInit()
		{
			_initialising = false;
			Arrange();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			Arrange();
		}

		/// <summary>Called from EndInit too: the designer's SuspendLayout would hold back PerformLayout.</summary>
		private void Arrange()
		{
			if (_initialising) return;
			int y = MARGIN + AutoScrollPosition.Y;
			foreach (Expando exp in _expandos)
			{
				exp.SetBounds(MARGIN, y, ClientSize.Width - 2 * MARGIN, exp.Height);
				y += exp.Height + MARGIN;
			}
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TaskPane
			// 
			this.BackColor = System.Drawing.Color.FromArgb(123, 162, 231);
			this.ResumeLayout(false);
		}

		public class ExpandoCollection : IEnumerable
		{
			private TaskPane _owner;
			private List<Expando> _list = new List<Expando>();

			internal ExpandoCollection(TaskPane owner)
			{
				_owner = owner;
			}

			public void AddRange(Expando[] expandos)
			{
				foreach (Expando exp in expandos)
				{
					_list.Add(exp);
					_owner.Controls.Add(exp);
				}
				_owner.PerformLayout();
			}

			public IEnumerator GetEnumerator()
			{
				return _list.GetEnumerator();
			}
		}
	}
}
