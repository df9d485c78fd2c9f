using System;
using System.Collections.Generic;
using Com.Lanlaro.Imagepicker.Model;

namespace Com.Lanlaro.Imagepicker.Listener
{
    /// <summary>
    /// The argument of onSelectionUpdate, given to ImageSelection event handlers.
    /// </summary>
    public partial class ImageSelectionEventArgs : EventArgs
    {
        IList<Image> p0;

        public ImageSelectionEventArgs(IList<Image> p0)
        {
            this.p0 = p0;
        }

        public IList<Image> P0
        {
            get { return p0; }
        }
    }
}
