/*
 * Event arguments carrying one integer size value to event handlers.
 */
using System;

namespace WinFormM {
  public class ThumbnailImageEventArgs : EventArgs {
    public int Size;

    public ThumbnailImageEventArgs(int size) {
      this.Size = size;
    }
  }
}
