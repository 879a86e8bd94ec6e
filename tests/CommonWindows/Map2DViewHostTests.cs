using System.Threading;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Windows;
using EVRALIX.Visualization.Input.Tools;
using NUnit.Framework;
using GLControl = OpenTK.GLControl.GLControl;

namespace EVRALIX.Tests.CommonWindows
{
    // 017 frmCellMap's tool buttons carry their MouseMode as a numeric Tag ("1" zoom, "2" pan, "3" select
    // a cell); ChangeMouseModeState hands the mode to Map2DViewHost.UseTool, which puts the matching
    // tool inside the view's navigation chord.
    [TestFixture, Apartment(ApartmentState.STA)]
    public class Map2DViewHostTests
    {
        [Test]
        public void ToolButtonTagsPickTheZoomPanAndSelectTools()
        {
            using var form = new Form { ClientSize = new Size(200, 100) };
            var surface = new GLControl { Dock = DockStyle.Fill };
            form.Controls.Add(surface);
            var select = new SelectTool();
            using var host = new Map2DViewHost(surface, new View2D()) { FallbackTool = select };
            host.Initialize();
            var chord = (NavigationChordTool)host.Controller.ActiveTool;

            host.UseTool((MouseMode)1);
            Assert.That(chord.Inner, Is.InstanceOf<ZoomBoxTool>());
            host.UseTool((MouseMode)2);
            Assert.That(chord.Inner, Is.InstanceOf<PanTool>());
            host.UseTool((MouseMode)3);
            Assert.That(chord.Inner, Is.SameAs(select));
        }
    }
}
