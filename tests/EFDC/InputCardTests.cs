using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Input.Cards;
using NUnit.Framework;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.Tests.EFDC
{
    // A card of efdc.inp, taken from CardRegistry as InputMaster and MasterWrite take it, read into a
    // model and written back from it.
    [TestFixture]
    public class InputCardTests
    {
        [Test]
        public void TheLayerThicknessCardIsWrittenBackAsItWasRead()
        {
            var model = new Model(DateTime.Today);
            model.Grid.SetUniformDZC(3);
            var data = new List<string> { "     1 0.2000000", "     2 0.3000000", "     3 0.5000000" };
            var lines = new List<string> { "C10  K   DZC" };
            lines.AddRange(data);

            Assert.That(CardRegistry.TryGet("C10", out var card), Is.True);
            var readCtx = new CardReadContext { Model = model, Lines = lines, Index = 0, CardId = "C10" };
            card.Read(readCtx);
            Assert.That(readCtx.Index, Is.EqualTo(3));
            Assert.That(model.Grid.ControlData.GridVertical.GlobalDzc, Is.EqualTo(new[] { 0.2f, 0.3f, 0.5f }));

            using (var writer = new StreamWriter(new MemoryStream()))
            {
                var writeCtx = new CardWriteContext { Model = model, Writer = writer, FileFormat = InputFormat.EEMS10 };
                card.Write(writeCtx);
                writer.Flush();
                writer.BaseStream.Position = 0;
                var written = new StreamReader(writer.BaseStream).ReadToEnd();
                Assert.That(written.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries), Is.EqualTo(data));
            }
        }
    }
}
