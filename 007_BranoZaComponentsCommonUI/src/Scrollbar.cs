/*
 * Holds the shared state of the custom scroll bars: range Minimum..Maximum, page size LargeChange,
 * step SmallChange and the current Value, plus drawing colors, arrow button size and the hit-test
 * zones. Setting Value raises ValueChanged and repaints at once. None of the properties clamp or
 * check their values against each other, and IsScrollable compares only Maximum and LargeChange.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System;

namespace BranoZa.Components.CommonUI
{
	/// <summary>
	/// ScrollBar Base
	/// </summary>
	internal class ScrollBar : System.Windows.Forms.Control
	{
		/// <summary>
		/// Base of vScrollBar  value  adjustment.
		/// </summary>
		private Point displayOffset;

		/// <summary>
		/// Scrollable unless the range equals one page: Maximum 350 with LargeChange 200 is
		/// scrollable, both at 200 is not.
		/// </summary>
		public bool IsScrollable
		{
			get { return !(this.Maximum == this.LargeChange); }
		}

		/// <summary>
		/// Base of vScrollBar display adjustment
		/// </summary>
		public Point DisplayOffset
		{
			get { return displayOffset; }
			set { displayOffset = value; }
		}

		/// <summary>
		/// Size's adjustment value
		/// </summary>
		private Size sizeAdjuster;
		public Size SizeAdjuster
		{
			get { return sizeAdjuster; }
			set { sizeAdjuster=value; }
		}

		/// <summary>
		/// Arrow button size comes from the Arrow resource image, one pixel less in each direction;
		/// Panel uses these to leave room for the bar and place it.
		/// </summary>
		public static readonly int ARROW_BUTTON_HEIGHT=Properties.Resources.Arrow.Height-1;
		
		public static readonly int ARROW_BUTTON_WIDTH=Properties.Resources.Arrow.Width-1;
		
		public static readonly Color scrollBoxTopColor = Color.FromArgb(255, 255, 255);
		public static readonly Color scrollBoxBottomColor =Color.FromArgb(220, 220, 220);
		public static readonly Color scrollBarTopColor = Color.FromArgb(229,229,229);
		public static readonly Color scrollBarBottomColor = scrollBarTopColor;

		public static readonly Color borderLineColor = ColorPalette.BorderLine;

		public static readonly Color enableArrowButtonColor = Color.FromArgb(102, 102, 102);
		/// <summary>
		/// The same gray at alpha 127, about half opacity, for arrows that cannot act.
		/// </summary>
		public static readonly Color disableArrowButtonColor = Color.FromArgb(127, enableArrowButtonColor);

		#region MouseLocation Enum
		/// <summary>
		/// Hit-test zones along the bar in order from the decrement end: arrow, track before the
		/// box, the box, track after it, arrow.
		/// </summary>
		protected enum MouseLocation
		{
			NoWhere,

			OnSmallDecrementArrowButton,
			OnLargeDecrementScrollBar,

			OnScrollBox,
			
			OnLargeIncrementScrollBar,
			OnSmallIncrementArrowBotton,
		};
		#endregion

		#region Properties
		protected int maximum = 100;
		
		/// <summary>
		/// ScrollBar의 Max Value
		/// </summary>
		public int Maximum
		{
			get {return maximum;}
			set {maximum = value;}
		}
		protected int minimum = 0;

		/// <summary>
		/// ScrollBar의 Min Value
		/// </summary>
		public int Minimum
		{
			get {return minimum;}
			set {minimum = value;}
		}
		protected int largeChange = 10;

		/// <summary>
		/// 구간생략(View화면의 Page단위) 부분의 전체사이즈 - Thumb Size 에 영향
		/// </summary>
		public int LargeChange
		{
			get {return largeChange;}
			set {largeChange = value;}
		}
		protected int smallChange = 1;

		/// <summary>
		/// Thumb의 움직임에 의한(TourchPad, MouseWheel,HorizontalDragBar)
		/// 기본 움직임 
		/// </summary>
		public int SmallChange
		{
			get {return smallChange;}
			set {smallChange = value;}
		}
		protected int value = 0;

		/// <summary>
		/// Thumb의 현재 위치 값
		/// </summary>
		public int Value
		{
			get {return this.value;}
			// Any assignment, even the current value or one outside Minimum..Maximum, is stored as
			// is and raises ValueChanged.
			set 
			{
				this.value = value;
				OnValueChanged(new System.EventArgs());
			}
		}

		private bool withContraryScrollBar;

		public bool WithContraryScrollBar
		{
			get { return withContraryScrollBar; }
			set { withContraryScrollBar = value; }
		}

		#endregion

		#region Event ValueChanged
		public event System.EventHandler ValueChanged;

		/// <summary>
		/// Handlers get a fresh EventArgs instead of e; the control then repaints synchronously
		/// through Refresh.
		/// </summary>
		protected virtual void OnValueChanged(System.EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, new System.EventArgs());

			Refresh();
		}
		#endregion

		#region ToString
		/// <summary>
		/// Type name and a tab, then the five values separated by commas.
		/// </summary>
		public override string ToString()
		{
			string myString = "ScrollBar\t";
			myString += "Maximum = " + this.Maximum.ToString() + ", "
						+ "Minimum = " + this.Minimum.ToString() + ", "
						+ "LargeChange = " + this.LargeChange.ToString() + ", "
						+ "SmallChange = " + this.SmallChange.ToString() + ", "
						+ "Value = " + this.Value.ToString();
			return myString;
		}
		#endregion 
	}
}
