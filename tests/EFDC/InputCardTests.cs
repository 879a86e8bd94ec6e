/*
 * Each test builds a Model, takes a card from CardRegistry by its id, and calls its Read with a
 * CardReadContext whose Lines hold the card's header at index 0 followed by its data lines, its
 * Write with a CardWriteContext on an in-memory StreamWriter, or both. In the round trips the card
 * writes from one model and the text is read into a fresh one, so the asserted fields can only
 * come through the written line. After a read, the context's Index shows how many lines the card
 * took. The last test instead runs InputMaster.Read_EFDC_WrapUp on a model set up as if read from
 * efdc.inp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Input.Cards;
using EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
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
            // The grid is given three layers first, one for each data line that follows.
            model.Grid.SetUniformDZC(3);
            // The data lines are kept apart from the header so the written output can be compared
            // with exactly these strings.
            var data = new List<string> { "     1 0.2000000", "     2 0.3000000", "     3 0.5000000" };
            var lines = new List<string> { "C10  K   DZC" };
            lines.AddRange(data);

            Assert.That(CardRegistry.TryGet("C10", out var card), Is.True);
            var readCtx = new CardReadContext { Model = model, Lines = lines, Index = 0, CardId = "C10" };
            card.Read(readCtx);
            // Index ends on the last line the card consumed: four lines, header at 0 and data at 1
            // to 3, leave it at 3.
            Assert.That(readCtx.Index, Is.EqualTo(3));
            Assert.That(model.Grid.ControlData.GridVertical.GlobalDzc, Is.EqualTo(new[] { 0.2f, 0.3f, 0.5f }));

            using (var writer = new StreamWriter(new MemoryStream()))
            {
                var writeCtx = new CardWriteContext { Model = model, Writer = writer, FileFormat = InputFormat.EEMS10 };
                card.Write(writeCtx);
                writer.Flush();
                // The memory stream is rewound after the flush; without this ReadToEnd would start
                // at the end and return nothing.
                writer.BaseStream.Position = 0;
                var written = new StreamReader(writer.BaseStream).ReadToEnd();
                // Empty entries are dropped so the trailing newline adds no element. The written
                // lines equal data with no header line among them.
                Assert.That(written.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries), Is.EqualTo(data));
            }
        }

        [Test]
        public void AStructureLineOfTheTenFieldLayoutIsRead()
        {
            // One structure cell; the header has no NWRGRP column, and the line ends at SILL.
            var model = new Model(DateTime.Today);
            // One structure group with one cell, registered in the repository, with NQCTL set to
            // 1, gives the C32B line one structure to fill.
            var group = new StructureBcGroup(model, 1);
            group.Cells.Add(new BcStructCell(model));
            model.BoundaryConditionRepository.BcGroupStruct.Add(group);
            model.LegacyData.NQCTL = 1;
            // Ten numbers on the data line: ITYPE 1, IDX 2, four zero reference cells, STATE 1,
            // HEIGHT 1.5, WIDTH 4 and SILL -2, then the name after '!'.
            var lines = new List<string>
            {
                "C32B  ITYPE     IDX  IREFUP  JREFUP  IREFDN  JREFDN   STATE  HEIGHT   WIDTH    SILL",
                "      1      2      0      0      0      0      1    1.5      4     -2 ! Gate",
            };

            Assert.That(CardRegistry.TryGet("C32B", out var card), Is.True);
            card.Read(new CardReadContext { Model = model, Lines = lines, Index = 0, CardId = "C32B" });

            // ITYPE lands in Type, IDX in DataIndex, and HEIGHT, WIDTH and SILL in the time
            // control's InitialConditions.
            var control = group.Options.TimeControl;
            Assert.That(control.Type, Is.EqualTo(1));
            Assert.That(control.DataIndex, Is.EqualTo(2));
            Assert.That(control.InitialConditions.Height, Is.EqualTo(1.5f));
            Assert.That(control.InitialConditions.Width, Is.EqualTo(4f));
            Assert.That(control.InitialConditions.SillLevel, Is.EqualTo(-2f));
        }

        /// <summary>
        /// Writes the card in the EEMS10 layout to memory and returns the text; TrimEnd drops the
        /// trailing line break, so a one-line card can be used directly as one element of a lines
        /// list.
        /// </summary>
        private static string WriteCard(EfdcCard card, Model model)
        {
            using (var writer = new StreamWriter(new MemoryStream()))
            {
                card.Write(new CardWriteContext { Model = model, Writer = writer, FileFormat = InputFormat.EEMS10 });
                writer.Flush();
                writer.BaseStream.Position = 0;
                return new StreamReader(writer.BaseStream).ReadToEnd().TrimEnd();
            }
        }

        [Test]
        public void TheElevationBoundaryCellCountsAreWrittenUnderTheirOwnFaces()
        {
            var model = new Model(DateTime.Today);
            // Two south cells and one west cell, none east or north, should come back as NPBS 2,
            // NPBW 1, NPBE 0, NPBN 0.
            var south = new OpenBoundaryGroup { Name = "south", Face = FaceType.South };
            south.GroupCells.Add(new OpenBoundaryCell(3, 2));
            south.GroupCells.Add(new OpenBoundaryCell(4, 2));
            var west = new OpenBoundaryGroup { Name = "west", Face = FaceType.West };
            west.GroupCells.Add(new OpenBoundaryCell(2, 5));
            model.JsonInputData.boundary_conditions.openbc.Groups.Add(south);
            model.JsonInputData.boundary_conditions.openbc.Groups.Add(west);

            Assert.That(CardRegistry.TryGet("C16", out var card), Is.True);
            var copy = new Model(DateTime.Today);
            // The written line follows the header and is read into copy, which has no groups of
            // its own.
            var lines = new List<string> { "C16    NPBS    NPBW    NPBE    NPBN   NPFOR  NPFORT   NPSER PDGINIT", WriteCard(card, model) };
            card.Read(new CardReadContext { Model = copy, Lines = lines, Index = 0, CardId = "C16" });

            Assert.That(new[] { copy.LegacyData.NPBS, copy.LegacyData.NPBW, copy.LegacyData.NPBE, copy.LegacyData.NPBN }, Is.EqualTo(new[] { 2, 1, 0, 0 }));
        }

        [Test]
        public void TheToxicKineticFlagsAreWrittenAsNumbersAndReadBack()
        {
            var model = new Model(DateTime.Today);
            model.ChemFate.ClassCount = 1;
            // Only bulk decay is on, so the first two KIN flags are expected as 1 and 0.
            model.ChemFate.Classes[0].UseBulkDecay = true;

            Assert.That(CardRegistry.TryGet("C43B", out var card), Is.True);
            var line = WriteCard(card, model);
            // The text after '!' is cut off before the fields are split on spaces; fields[0] is
            // the NT column, so the flags are fields[1] and fields[2].
            var fields = line.Split('!')[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.That(new[] { fields[1], fields[2] }, Is.EqualTo(new[] { "1", "0" }));

            var copy = new Model(DateTime.Today);
            // The copy gets the same class count, so there is a class to receive the flags.
            copy.ChemFate.ClassCount = 1;
            var lines = new List<string> { "C43B       NT       KIN(1)       KIN(2)       KIN(3)       KIN(4)       KIN(5)       KIN(6)     WCLIMIT ! ID", line };
            card.Read(new CardReadContext { Model = copy, Lines = lines, Index = 0, CardId = "C43B" });
            Assert.That(copy.ChemFate.Classes[0].UseBulkDecay, Is.True);
            Assert.That(copy.ChemFate.Classes[0].UseBioDecay, Is.False);
        }

        [Test]
        public void ThePocBedFractionLinesWrittenWithoutSedimentClassesAreReadBack()
        {
            var model = new Model(DateTime.Today);
            model.ChemFate.ClassCount = 2;
            // No sediment classes at all, which is the case this test covers.
            Assert.That(model.NSXD, Is.EqualTo(0));

            Assert.That(CardRegistry.TryGet("C45D", out var card), Is.True);
            var lines = new List<string> { "C45D       NT ! ID (0 SEDS + 0 SNDS)" };
            lines.AddRange(WriteCard(card, model).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries));
            // Two written lines for the two classes plus the header make three, and the read then
            // ends on index 2.
            Assert.That(lines.Count, Is.EqualTo(3));
            var readCtx = new CardReadContext { Model = model, Lines = lines, Index = 0, CardId = "C45D" };
            card.Read(readCtx);
            Assert.That(readCtx.Index, Is.EqualTo(2));
        }

        [Test]
        public void TheBedLoadCardOfASedimentDeckWithoutSandClassesIsReadWithoutADataLine()
        {
            // Sediment on with one cohesive class and no sand class, in the single-line layout;
            // the card then has no data line and the next card's header follows.
            var model = new Model(DateTime.Today);
            model.SedimentModule.Enabled = true;
            model.NSED = 1;
            // Enabling the module and setting NSED to 1 is what makes IsSedimentOn true here.
            Assert.That(model.IsSedimentOn, Is.True);
            // The C43A header comes straight after the C42A header, with no data line between
            // them.
            var lines = new List<string>
            {
                "C42A  IBEDLD  SBDLDA  SBDLDB SBDLDG1 SBDLDG2 SBDLDG3 SBDLDG4  SBDLDP ISBLFUC  BLBSNT",
                "C43A       NT    ITXINT   ITXBDUT   TOXINTW   TOXINTB   ! ID",
            };

            Assert.That(CardRegistry.TryGet("C42A", out var card), Is.True);
            var readCtx = new CardReadContext { Model = model, Lines = lines, Index = 0, CardId = "C42A" };
            card.Read(readCtx);
            // Index stays 0: the card takes only its own header and leaves the C43A line for the
            // next card.
            Assert.That(readCtx.Index, Is.EqualTo(0));
        }

        [Test]
        public void ADeckWithOnlySandClassesKeepsItsSandWhenTheBedPorosityIsReset()
        {
            // No cohesive class, one sand class, one bed layer and a default bed porosity of 0,
            // as read from efdc.inp; the wrap-up after the cards then runs.
            var model = new Model(DateTime.Today);
            model.NSND = 1;
            model.SedimentModule.SedOrg.NonCohesives.ControlData.IsActive = true;
            model.KB = 1;
            model.SedimentModule.ControlData.BedPorosity = 0;
            model.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver = 9;

            // The model is passed by ref, so the asserts read whatever model the wrap-up leaves in
            // the variable.
            InputMaster.Read_EFDC_WrapUp(ref model);

            // The porosity of 0 is replaced by 0.4, while the sand class stays active.
            Assert.That(model.SedimentModule.ControlData.BedPorosity, Is.EqualTo(0.4));
            Assert.That(model.SedimentModule.SedOrg.NonCohesives.ControlData.IsActive, Is.True);
        }
    }
}
