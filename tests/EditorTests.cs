/*
 * Drives the formula editor as a user would, feeding characters, keys, Shift and clicks into a
 * MathPanel subclass. It then reads the edited rows back as expressions and evaluates them with x
 * bound. Other tests cover copy and paste through data objects and BinaryFormatter, shape layout,
 * pens following brushes, leaving the shared caret on dispose, the design-time expression editor
 * and function catalogue tree nodes. Each panel is hosted in a new Form and starts with a caret
 * placed by a click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SYROBEX.DevelopmentEditors;
using SYROBEX.BaseShape;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;
using SYROBEX.MathTree.Types;
using SYROBEX.Shapes;
using Xunit;

// All editors share one static caret (MathCursor.Cursor), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SYROBEX.Tests
{
    /// <summary>
    /// A MathPanel whose keys and clicks go through the panel's own event handlers.
    /// </summary>
    public class TestPanel : MathPanel
    {
        /// <summary>
        /// When catalogue is true, the full function dictionary is added to the panel's metadata.
        /// Tests that type hot characters, functions or integrals pass true.
        /// </summary>
        public TestPanel(bool catalogue)
        {
            if (catalogue)
                foreach (IFunctionCollection item in MetadataHelper.GetFullFunctionDictionary())
                    Metadata.FunctionDictionary.Add(item);
            Size = new System.Drawing.Size(400, 200);
            // Gives the panel a parent form before the click below reaches it.
            new Form().Controls.Add(this);
            // A click on the empty editor puts the caret in it.
            OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        }

        /// <summary>
        /// Each character goes through OnKeyPress in order. The panel itself is returned so that
        /// calls chain.
        /// </summary>
        public TestPanel Type(string text)
        {
            foreach (char c in text)
                OnKeyPress(new KeyPressEventArgs(c));
            return this;
        }

        /// <summary>
        /// Arrows, Return, Back and Delete are sent through OnPreviewKeyDown, not OnKeyDown.
        /// </summary>
        public TestPanel Key(Keys key)
        {
            OnPreviewKeyDown(new PreviewKeyDownEventArgs(key));
            return this;
        }

        /// <summary>
        /// Pressing sends KeyDown with ShiftKey plus the Shift modifier. Releasing sends KeyUp with
        /// ShiftKey alone.
        /// </summary>
        public TestPanel Shift(bool down)
        {
            if (down)
                OnKeyDown(new KeyEventArgs(Keys.ShiftKey | Keys.Shift));
            else
                OnKeyUp(new KeyEventArgs(Keys.ShiftKey));
            return this;
        }

        public double Value(double x)
        {
            return Evaluate((IExpression)Expression, x);
        }

        /// <summary>
        /// Binds x to a constant in a new attribute collection and executes. The cast throws
        /// InvalidCastException when the result is not a ScalarConstInt, for instance when the tree
        /// stays symbolic.
        /// </summary>
        public static double Evaluate(IExpression expression, double x)
        {
            ScalarAttrInt attr = new ScalarAttrInt("x");
            attr.Value = new ScalarConstInt(x);
            MathAttributeCollection attributes = new MathAttributeCollection();
            attributes.Add(attr);
            return ((ScalarConstInt)expression.Execute(attributes)).Number;
        }
    }

    public class EditorTests
    {
        /// <summary>
        /// Parses with an empty Guid map, the full function catalogue and no attributes.
        /// </summary>
        private static IExpression Parse(string text)
        {
            return BaseExpression.Parse(text, new Dictionary<Guid, IExpression>(), MetadataHelper.GetFullFunctionDictionary(), new MathAttributeCollection());
        }

        /// <summary>
        /// Serialises and deserialises through BinaryFormatter. The stream is rewound in between
        /// because writing leaves it at its end.
        /// </summary>
        private static T RoundTrip<T>(T value)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, value);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        [Fact]
        public void TypedFormulaEvaluates()
        {
            // 2x + 1 at x = 3 is 7, so "2x" typed without an operator means multiplication.
            Assert.Equal(7, new TestPanel(false).Type("2x+1").Value(3));
        }

        [Fact]
        public void HotCharactersBuildFractionPowerAndRoot()
        {
            TestPanel fraction = new TestPanel(true).Type("x+1");
            fraction.SelectAll();
            // The selected "x+1" becomes the numerator and "2" ends up as the denominator: (3 + 1)
            // / 2 = 2.
            fraction.Type("/").Key(Keys.Left).Type("2");
            Assert.Equal(2, fraction.Value(3));

            // Typing "x^" alone already yields x squared, 9 at x = 3. A backslash builds a root,
            // and √9 = 3.
            Assert.Equal(9, new TestPanel(true).Type("x^").Value(3));
            Assert.Equal(3, new TestPanel(true).Type("\\").Key(Keys.Left).Type("x").Value(9));
            // x + x·x² would be 30. The result 12 = 3 + 3·3 shows that the two Lefts and Back
            // remove the exponent 2 and that "1" takes its place.
            Assert.Equal(12, new TestPanel(true).Type("x+x*x^").Key(Keys.Left).Key(Keys.Left).Key(Keys.Back).Type("1").Value(3));
        }

        [Fact]
        public void LoadedExpressionReadsBackWithTheSameValue()
        {
            // The formula mixes functions, a fraction, a power, a factorial and an integral, so
            // each kind of shape is loaded and read back.
            IExpression expression = Parse("sin(x) + (x + 1) / 2 - x^3 * 2 + x! + integral(x, x, 2, 0)");
            TestPanel panel = new TestPanel(true);
            panel.Expression = expression;
            IExpression read = (IExpression)panel.Expression;
            // Reading Expression builds a new tree from the shapes rather than returning the
            // assigned instance.
            Assert.NotSame(expression, read);
            foreach (double x in new double[] { 1, 2, 4 })
                Assert.Equal(TestPanel.Evaluate(expression, x), TestPanel.Evaluate(read, x), 6);
        }

        [Fact]
        public void EnterSplitsRowsAndBackRemovesOnlyAnEmptyRow()
        {
            TestPanel panel = new TestPanel(false);
            panel.ContentDrawOptions.Multiline = true;
            // Left puts the caret between 1 and 2, and Return splits them into two rows. Right and
            // the second Return then add a third, empty row.
            panel.Type("12").Key(Keys.Left).Key(Keys.Return).Key(Keys.Right).Key(Keys.Return);
            Assert.Equal(3, panel.Table.Rows.Count);
            // Back on the empty row removes it, and "3" is appended to the row holding "2".
            panel.Key(Keys.Back).Type("3");
            Assert.Equal("23", panel.Table.Parse()[1].GetText());

            // Delete of the last shape leaves the caret on the row itself; Back there keeps the
            // row, which is not empty.
            panel.Key(Keys.Left).Key(Keys.Delete).Key(Keys.Back);
            ExpressionCollection rows = panel.Table.Parse();
            Assert.Equal(2, rows.Count);
            Assert.Equal("1", rows[0].GetText());
            Assert.Equal("2", rows[1].GetText());
        }

        [Fact]
        public void BackspaceAndDeleteRemoveAroundTheCaret()
        {
            // Back drops the 4, the two Lefts put the caret between 1 and 2, and Delete removes
            // the 2, which leaves "13".
            TestPanel panel = new TestPanel(false).Type("1234").Key(Keys.Back).Key(Keys.Left).Key(Keys.Left).Key(Keys.Delete);
            Assert.Equal("13", ((IExpression)panel.Expression).GetText());
            panel.SelectAll();
            // Deleting the whole content leaves no expression, so Expression reads null.
            panel.Key(Keys.Delete);
            Assert.Null(panel.Expression);
        }

        [Fact]
        public void ShiftArrowSelectsFromTheCaretWhereShiftIsPressed()
        {
            // Shift held for a capital letter, then released: the next Shift press anchors anew.
            TestPanel panel = new TestPanel(false).Shift(true).Type("A").Shift(false).Type("bcd");
            // Only the move made after Shift is pressed again is selected: one shape, not the "A"
            // typed under the earlier Shift.
            panel.Shift(true).Key(Keys.Left | Keys.Shift);
            Selection[] selection = panel.Table.GetSelection();
            Assert.Single(selection);
            Assert.Equal(1, selection[0].Count);
        }

        [Fact]
        public void ShapesInsertedAroundAMissingAnchorJoinTheBoxAndMeasureFromTheirCentre()
        {
            EditBox box = new EditBox();
            ShapeBase[] shapes = { new CharShape('a'), new CharShape('b'), new CharShape('c'), new CharShape('d') };
            // A null anchor still inserts into the box. Single shapes and collections, inserted
            // before or after, each get the box as their parent.
            box.InsertBefore(shapes[0], null);
            box.InsertAfter(shapes[1], null);
            box.InsertBefore(new ShapeCollection(shapes[2]), null);
            box.InsertAfter(new ShapeCollection(shapes[3]), null);
            foreach (ShapeBase shape in shapes)
                Assert.Same(box, shape.Parent);

            // CalcLenght measures from the shape's centre. The global location offset by half the
            // size gives a length of 0.
            ShapeBase second = new TestPanel(false).Type("12").Table.Rows[0].Childs[1];
            Point centre = second.GetGlobalLocation();
            centre.Offset(second.Size.Width / 2, second.Size.Height / 2);
            Assert.Equal(0, second.CalcLenght(centre));
        }

        [Fact]
        public void MatrixLeavesRoomForBothBrackets()
        {
            // A one-by-two matrix whose last cell holds three digits. It is laid out by pasting it
            // into a panel and then resizing.
            MatrixShape matrix = new MatrixShape(1, 2);
            ShapeBase lastCell = matrix.Childs[1];
            lastCell.AddRange(new List<ShapeBase> { new CharShape('1'), new CharShape('2'), new CharShape('3') });
            new TestPanel(false).Paste(new ShapeCollection(matrix));
            matrix.UpdateSize();
            // The last cell must end at least 2 plus a fifth of the matrix height, in integer
            // division, before the matrix's right edge.
            Assert.True(lastCell.Location.X + lastCell.Size.Width <= matrix.Size.Width - 2 - matrix.Size.Height / 5);
        }

        [Fact]
        public void ReplacedBrushesStillRenewTheirPens()
        {
            MathShapeOptions options = new MathShapeOptions();
            // Assigning a brush sets the colour of the matching pen at once.
            options.FormulaBrush = new SYROBEX.Drawing.OCBrush(Color.Black);
            options.FormulsBrushSelected = new SYROBEX.Drawing.OCBrush(Color.White);
            Assert.Equal(Color.Black.ToArgb(), options.FormulaPen.Color.ToArgb());
            Assert.Equal(Color.White.ToArgb(), options.FormulaPenSelected.Color.ToArgb());
            // Changing both colours of the brushes already assigned still updates the pens.
            options.FormulaBrush.Color1 = options.FormulaBrush.Color2 = Color.Red;
            options.FormulsBrushSelected.Color1 = options.FormulsBrushSelected.Color2 = Color.Blue;
            Assert.Equal(Color.Red.ToArgb(), options.FormulaPen.Color.ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), options.FormulaPenSelected.Color.ToArgb());
        }

        [Fact]
        public void DisposedPanelLeavesTheSharedCaret()
        {
            TestPanel panel = new TestPanel(false);
            panel.Dispose();
            // Reads the shared caret's private positionChange delegate by reflection. No handler
            // in it may target the disposed panel.
            Delegate handlers = (Delegate)typeof(MathCursor).GetField("positionChange", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MathCursor.Cursor);
            Assert.DoesNotContain(handlers.GetInvocationList(), handler => handler.Target == panel);
        }

        [Fact]
        public void SaveToImageDrawsTheFormula()
        {
            // "x^+1" is drawn as x² + 1 on a white background, and only the image size is checked.
            using (Image image = new TestPanel(true).Type("x^+1").SaveToImage(Color.White))
            {
                Assert.True(image.Width > 10 && image.Height > 10);
            }
        }

        [Fact]
        public void CopyDataPastesTheSameFormula()
        {
            TestPanel source = new TestPanel(true).Type("x^+2x");
            source.SelectAll();
            // The full selection is converted using the panel's metadata and layout options. Its
            // "Expression" entry holds x² + 2x, which is 15 at x = 3.
            DataObject data = DataObjectHelper.ConvertToDataObject(source.Table.GetSelection(), source.Metadata, source.LayoutOptions);
            Assert.Equal(15, TestPanel.Evaluate((IExpression)data.GetData("Expression"), 3));

            TestPanel target = new TestPanel(true);
            // The first shape from the data object goes through BinaryFormatter before it is
            // pasted, so shapes must survive serialisation as well.
            target.Paste(RoundTrip(DataObjectHelper.ConvertToShapeCollection(data, target.Metadata)[0]));
            Assert.Equal(15, target.Value(3));

            // An unfinished line (an empty fraction) has no expression and still copies.
            TestPanel unfinished = new TestPanel(true).Type("x/");
            unfinished.SelectAll();
            Assert.Null(unfinished.Expression);
            // The data object is still built, and its "Expression" entry is null.
            Assert.Null(DataObjectHelper.ConvertToDataObject(unfinished.Table.GetSelection(), unfinished.Metadata, unfinished.LayoutOptions).GetData("Expression"));
        }

        [Fact]
        public void ExpressionSurvivesBinaryFormatter()
        {
            // The same formula is checked as a serialised expression tree: 9 + 6 = 15.
            IExpression expression = (IExpression)new TestPanel(true).Type("x^+2x").Expression;
            Assert.Equal(15, TestPanel.Evaluate(RoundTrip(expression), 3));
        }

        [Fact]
        public void MathControlNeedsALicence()
        {
            Assert.Throws<LicenseException>(() => new MathControl());
        }

        /// <summary>
        /// Serves as both the type descriptor context and the editor service. GetService returns
        /// this object for any type, and ShowDialog returns OK at once without showing the dialog.
        /// </summary>
        private class EditorService : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public object GetService(Type serviceType) { return this; }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.OK; }
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public IContainer Container { get { return null; } }
            public object Instance { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
        }

        [Fact]
        public void ExpressionEditorReturnsTheDialogsExpression()
        {
            EditorService service = new EditorService();
            IExpression value = Parse("x^2 + 1");
            // With the dialog accepted unchanged, EditValue returns a new expression worth 9 + 1 =
            // 10 at x = 3.
            object result = new SYROBEX.DevelopmentEditors.ExpressionEditor.ExpressionEditor().EditValue(service, service, value);
            Assert.NotSame(value, result);
            Assert.Equal(10, TestPanel.Evaluate((IExpression)result, 3));
        }

        [Fact]
        public void TreeNodesAddAndRemoveFunctionsOfTheDictionary()
        {
            FunctionDictionary dic = new FunctionDictionary();
            SYROBEX.MetaData.Trigonometry trigonometry = new SYROBEX.MetaData.Trigonometry();
            // A node with a null function represents the whole Trigonometry collection. The sin
            // node represents that single function.
            MyTreeNode collection = new MyTreeNode(trigonometry, null);
            MyTreeNode sin = new MyTreeNode(trigonometry, trigonometry.Sin);
            collection.Nodes.Add(sin);

            // Adding the sin node puts the collection into the dictionary with only sin visible,
            // so cos is not found.
            sin.Add(dic);
            Assert.True(dic.Contains(trigonometry));
            Assert.NotNull(dic.GetFunctionByName("sin"));
            Assert.Null(dic.GetFunctionByName("cos"));

            // Removing the only visible function also marks the collection node as hidden.
            sin.Remove(dic);
            Assert.Null(dic.GetFunctionByName("sin"));
            Assert.True(collection.IsHide);

            collection.Remove(dic);
            Assert.False(dic.Contains(trigonometry));
            // Adding the collection node brings back every function, cos included.
            collection.Add(dic);
            Assert.NotNull(dic.GetFunctionByName("cos"));

            // The control's dictionary holds its own catalogue instances.
            FunctionDictionary control = new FunctionDictionary();
            control.Add(new SYROBEX.MetaData.Trigonometry());
            // Removing sin twice leaves it absent. Adding it back restores sin in the dictionary's
            // own Trigonometry instance.
            sin.Remove(control);
            sin.Remove(control);
            Assert.Null(control.GetFunctionByName("sin"));
            sin.Add(control);
            Assert.NotNull(control.GetFunctionByName("sin"));

            // A collection whose functions are all hidden is shown again whole.
            foreach (MyTreeNode node in collection.Nodes)
                node.Remove(control);
            // After every child has been removed one by one, adding the collection node makes cos
            // visible again.
            collection.Add(control);
            Assert.NotNull(control.GetFunctionByName("cos"));
        }
    }
}
