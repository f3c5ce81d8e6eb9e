/*
 * Lets the user reorder the panel's child controls by dragging, accepting only data that carries
 * an ImageWrapper. DragEnter records the index of the child under the pointer. DragOver scrolls
 * one small step up or down whenever the child index under the pointer changes from that record.
 * DragDrop moves the wrapped control to the drop position. InitializeComponent must be called to
 * enable dropping and attach these handlers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace WinFormM {
  public class ThumbnailFlowLayoutPanel : FlowLayoutPanel {
    private int nPrevIndex;

    /// <summary>
    /// Returning the current position instead of one that reveals the active child stops the panel
    /// from jumping when a child gains focus.
    /// </summary>
    protected override Point ScrollToControl(Control activeControl) {
      return this.AutoScrollPosition;
    }

    internal void InitializeComponent() {
      this.SuspendLayout();

      this.AllowDrop = true;
      this.DragOver += new DragEventHandler(ThumbnailFlowLayoutPanel_DragOver);
      this.DragDrop += new DragEventHandler(ThumbnailFlowLayoutPanel_DragDrop);
      this.DragEnter += new DragEventHandler(ThumbnailFlowLayoutPanel_DragEnter);

      this.ResumeLayout(false);
    }

    private void ThumbnailFlowLayoutPanel_DragEnter(object sender, DragEventArgs e) {
      Point currentPoint = this.PointToClient(new Point(e.X, e.Y));
      Control overControl = this.GetChildAtPoint(currentPoint);
      // Seeds the index DragOver compares against; with throwException false, a missing child
      // gives -1.
      nPrevIndex = this.Controls.GetChildIndex(overControl, false);

      if (e.Data.GetDataPresent(typeof(ImageWrapper))) {
        e.Effect = DragDropEffects.Move;
      }
      else {
        e.Effect = DragDropEffects.None;
      }
    }

    private void ThumbnailFlowLayoutPanel_DragDrop(object sender, DragEventArgs e) {
      ImageWrapper thumbnailWrapper = (ImageWrapper)e.Data.GetData(typeof(ImageWrapper));
      Control eventControl = thumbnailWrapper.Control;

      Point currentPoint = this.PointToClient(new Point(e.X, e.Y));
      Control overControl = this.GetChildAtPoint(currentPoint);
      int oIndex = this.Controls.IndexOf(overControl);
      // Adjusting for the dragged control's own removal puts it before the target: moving index 1
      // onto the child at 4 sets 3, so it lands just ahead of that child.
      if (this.Controls.IndexOf(eventControl) < oIndex) {
        oIndex = oIndex - 1;
      }
      // A drop on a gap (no child under the pointer) moves the thumbnail to the end.
      if (oIndex == -1) oIndex = this.Controls.Count - 1;
      this.Controls.SetChildIndex(eventControl, oIndex);
    }

    private void ThumbnailFlowLayoutPanel_DragOver(object sender, DragEventArgs e) {
      Point currentPoint = this.PointToClient(new Point(e.X, e.Y));
      Control overControl = this.GetChildAtPoint(currentPoint);
      int currIndex = this.Controls.GetChildIndex(overControl, false);
      // A gap under the pointer gives -1, which counts as moving upward.
      if (nPrevIndex > currIndex) {
        nPrevIndex = currIndex;
        ScrollUp(this, false);
      }
      if (nPrevIndex < currIndex) {
        nPrevIndex = currIndex;
        ScrollDown(this, false);
      }
    }

    private void ScrollUp(ScrollableControl control, bool isLargeChange) {
      if (control == null) return;

      int scrollUpAmount;
      if (!isLargeChange) {
        scrollUpAmount = control.VerticalScroll.SmallChange;
      }
      else {
        scrollUpAmount = control.VerticalScroll.LargeChange;
      }

      int nPos = control.VerticalScroll.Value;

      // Clamps at Minimum: Value 5 with SmallChange 10 gives -5, so with Minimum 0 the Value
      // becomes 0.
      if ((nPos - scrollUpAmount) > control.VerticalScroll.Minimum)
        control.VerticalScroll.Value -= scrollUpAmount;
      else
        control.VerticalScroll.Value = control.VerticalScroll.Minimum;

      control.PerformLayout();
    }

    private void ScrollDown(ScrollableControl control, bool isLargeChange) {
      if (control == null) return;

      int scrollDownAmount;

      if (!isLargeChange) {
        scrollDownAmount = control.VerticalScroll.SmallChange;
      }
      else {
        scrollDownAmount = control.VerticalScroll.LargeChange;
      }

      int nPos = control.VerticalScroll.Value;

      // Mirrors ScrollUp, clamping at Maximum instead of Minimum.
      if ((nPos + scrollDownAmount) < control.VerticalScroll.Maximum)
        control.VerticalScroll.Value += scrollDownAmount;
      else
        control.VerticalScroll.Value = control.VerticalScroll.Maximum;

      control.PerformLayout();
    }


  }
}
