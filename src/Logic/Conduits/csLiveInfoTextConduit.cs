/*
 * Draws two lines of red screen-space text near the lower-right corner of the viewport: the
 * project name above the block name. Offsets and text size scale with the text height held by
 * csLiveInfoTextConduitHandler, taking 12 as the reference height. A null project name turns
 * drawing off.
 */
using System.Drawing;
using TalnoLor.Logic.Extensions;
using TalnoLor.Logic.Handlers;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;

namespace TalnoLor.Logic.Conduits
{
    class csLiveInfoTextConduit : DisplayConduit
    {
        private readonly string m_projectName;
        private readonly string m_blockName;

        public csLiveInfoTextConduit(string projectName,string blockName)
        {
            m_projectName = null;
            m_blockName = null;
            if (null == projectName)
                return;
            m_projectName = projectName;
            m_blockName = blockName;
        }
        protected override void DrawOverlay(DrawEventArgs e)
        {
            if (m_projectName == null)
            {
                return;
            }
            if (e.Display.InterruptDrawing())
                return;
            // At text height 12 the anchor sits 150 px left of the right edge and 50 px above the
            // bottom. At height 24 these become 300 and 100.
            var width = e.Display.FrameSize.Width - (150.0 * csLiveInfoTextConduitHandler.textHeight / 12).ToInt();
            var hight = e.Display.FrameSize.Height - (50.0 * csLiveInfoTextConduitHandler.textHeight / 12).ToInt();
            var camDir = e.Display.Viewport.CameraDirection;
            var camUp = e.Display.Viewport.CameraUp;

            var camDirZ = camDir.Z;
            var camUpZ = camUp.Z;

            var pos = new Point2d(width, hight);

            // Screen y grows downward, so the negative offset (18 px at height 12, scaled the same
            // way) places the project line above the block line.
            e.Display.Draw2dText("Project: " + m_projectName, System.Drawing.Color.Red, pos + new Point2d(0, -(18.0 * csLiveInfoTextConduitHandler.textHeight / 12)), false, csLiveInfoTextConduitHandler.textHeight);
            e.Display.Draw2dText("Block: " + m_blockName, System.Drawing.Color.Red, pos, false, csLiveInfoTextConduitHandler.textHeight);
        }
    }
}
