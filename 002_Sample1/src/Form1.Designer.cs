using SYROBEX.MetaData;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;

namespace Sample1
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Chedit.Chedit chedit1;
        private SYROBEX.MathControl mathControl1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.chedit1 = new Chedit.Chedit();
            this.mathControl1 = new SYROBEX.MathControl();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chedit1
            // 
            this.chedit1.AllowDrop = true;
            this.chedit1.Background.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(201)))), ((int)(((byte)(218)))), ((int)(((byte)(235)))));
            this.chedit1.Background.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(222)))), ((int)(((byte)(242)))), ((int)(((byte)(252)))));
            this.chedit1.Border.Color = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(209)))), ((int)(((byte)(225)))));
            this.chedit1.Border.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.chedit1.BorderStyle = OCChart.OCBorderStyle.None;
            this.chedit1.CPointStatus = Chedit.CpointStatus.NeedCommonRange;
            this.chedit1.Grid = true;
            this.chedit1.GridColor.Color = System.Drawing.Color.LightBlue;
            this.chedit1.GridColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.chedit1.Line.Color = System.Drawing.Color.Red;
            this.chedit1.Line.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.chedit1.Location = new System.Drawing.Point(12, 252);
            this.chedit1.Name = "chedit1";
            this.chedit1.PointOptions.PointIcon = null;
            this.chedit1.PointOptions.Style = Chedit.CPointStyle.Round;
            this.chedit1.ScaleColor.Color = System.Drawing.Color.Blue;
            this.chedit1.ScaleColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.chedit1.Size = new System.Drawing.Size(753, 300);
            this.chedit1.TabIndex = 0;
            this.chedit1.Text = "chedit1";
            this.chedit1.TextColor.Color1 = System.Drawing.Color.Black;
            this.chedit1.TextColor.Color2 = System.Drawing.Color.Black;
            this.chedit1.Xmax = 0;
            this.chedit1.Xmin = 0;
            this.chedit1.XScale = true;
            this.chedit1.Ymax = 0;
            this.chedit1.Ymin = 0;
            this.chedit1.YScale = true;
            // 
            // mathControl1
            // 
            this.mathControl1.BackColor = System.Drawing.SystemColors.Window;
            BaseMathFunctions baseMathFunctions1 = new BaseMathFunctions();
            baseMathFunctions1.Diff.ImageIndex = 3;
            baseMathFunctions1.Diff.Name = "diff";
            baseMathFunctions1.Diff.ShowInPalette = true;
            baseMathFunctions1.Div.ImageIndex = 5;
            baseMathFunctions1.Div.Name = "div";
            baseMathFunctions1.Div.ShowInPalette = true;
            baseMathFunctions1.Fact.ImageIndex = 10;
            baseMathFunctions1.Fact.Name = "factorial";
            baseMathFunctions1.Fact.ShowInPalette = true;
            baseMathFunctions1.ImageIndex = 7;
            baseMathFunctions1.Max.ImageIndex = 8;
            baseMathFunctions1.Max.Name = "max";
            baseMathFunctions1.Max.ShowInPalette = true;
            baseMathFunctions1.Min.ImageIndex = 9;
            baseMathFunctions1.Min.Name = "min";
            baseMathFunctions1.Min.ShowInPalette = true;
            baseMathFunctions1.Mod.ImageIndex = 11;
            baseMathFunctions1.Mod.Name = "mod";
            baseMathFunctions1.Mod.ShowInPalette = true;
            baseMathFunctions1.Mult.ImageIndex = 4;
            baseMathFunctions1.Mult.Name = "mult";
            baseMathFunctions1.Mult.ShowInPalette = true;
            baseMathFunctions1.Pow.ImageIndex = 6;
            baseMathFunctions1.Pow.Name = "pow";
            baseMathFunctions1.Pow.ShowInPalette = true;
            baseMathFunctions1.Sqrt.ImageIndex = 7;
            baseMathFunctions1.Sqrt.Name = "sqrt";
            baseMathFunctions1.Sqrt.ShowInPalette = true;
            baseMathFunctions1.Summ.ImageIndex = 2;
            baseMathFunctions1.Summ.Name = "summ";
            baseMathFunctions1.Summ.ShowInPalette = true;
            Trigonometry trigonometry1 = new Trigonometry();
            trigonometry1.Cos.ImageIndex = 13;
            trigonometry1.Cos.Name = "cos";
            trigonometry1.Cos.ShowInPalette = true;
            trigonometry1.Ctg.ImageIndex = 15;
            trigonometry1.Ctg.Name = "ctg";
            trigonometry1.Ctg.ShowInPalette = true;
            trigonometry1.ImageIndex = 12;
            trigonometry1.Sin.ImageIndex = 12;
            trigonometry1.Sin.Name = "sin";
            trigonometry1.Sin.ShowInPalette = true;
            trigonometry1.Tg.ImageIndex = 14;
            trigonometry1.Tg.Name = "tg";
            trigonometry1.Tg.ShowInPalette = true;
            Integrals integrals1 = new Integrals();
            integrals1.ImageIndex = 16;
            integrals1.IndefiniteIntegral.ImageIndex = 17;
            integrals1.IndefiniteIntegral.Name = "indefiniteIntegral";
            integrals1.IndefiniteIntegral.ShowInPalette = true;
            integrals1.Integral.ImageIndex = 16;
            integrals1.Integral.Name = "integral";
            integrals1.Integral.ShowInPalette = true;
            Exponential exponential1 = new Exponential();
            exponential1.Exp.ImageIndex = 18;
            exponential1.Exp.Name = "exp";
            exponential1.Exp.ShowInPalette = true;
            exponential1.ImageIndex = 18;
            exponential1.Ln.ImageIndex = 19;
            exponential1.Ln.Name = "ln";
            exponential1.Ln.ShowInPalette = true;
            exponential1.Log.ImageIndex = 20;
            exponential1.Log.Name = "log";
            exponential1.Log.ShowInPalette = true;
            this.mathControl1.ContentMetadata.FunctionDictionary.AddRange(new IFunctionCollection[] {
            baseMathFunctions1,
            trigonometry1,
            integrals1,
            exponential1});
            new TypeCollection().Add(((MathType)(resources.GetObject("resource.TypeCollection"))));
            this.mathControl1.ContenttDrawOptions.BoundCursorPen.Color = System.Drawing.Color.Salmon;
            this.mathControl1.ContenttDrawOptions.BoundCursorPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.mathControl1.ContenttDrawOptions.CursorPen.Color = System.Drawing.Color.Blue;
            this.mathControl1.ContenttDrawOptions.CursorPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mathControl1.ContenttDrawOptions.CursorPen2.Color = System.Drawing.Color.Green;
            this.mathControl1.ContenttDrawOptions.CursorPen2.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.mathControl1.ContenttDrawOptions.DragCursorBound.Color = System.Drawing.Color.LightGray;
            this.mathControl1.ContenttDrawOptions.DragCursorBound.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.mathControl1.ContenttDrawOptions.DragCursorPen.Color = System.Drawing.Color.Gray;
            this.mathControl1.ContenttDrawOptions.DragCursorPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.mathControl1.ContenttDrawOptions.FormulaBrush.Color1 = System.Drawing.Color.Black;
            this.mathControl1.ContenttDrawOptions.FormulaBrush.Color2 = System.Drawing.Color.Black;
            this.mathControl1.ContenttDrawOptions.FormulsBrushSelected.Color1 = System.Drawing.Color.White;
            this.mathControl1.ContenttDrawOptions.FormulsBrushSelected.Color2 = System.Drawing.Color.White;
            this.mathControl1.ContenttDrawOptions.NullTextBrush.Color1 = System.Drawing.Color.Gray;
            this.mathControl1.ContenttDrawOptions.NullTextBrush.Color2 = System.Drawing.Color.Gray;
            this.mathControl1.ContenttDrawOptions.NullTextFont = new System.Drawing.Font("Microsoft Sans Serif", 17F, System.Drawing.FontStyle.Italic);
            this.mathControl1.ContenttDrawOptions.SelectedBrush.Color1 = System.Drawing.Color.LightBlue;
            this.mathControl1.ContenttDrawOptions.SelectedBrush.Color2 = System.Drawing.Color.LightBlue;
            this.mathControl1.ContenttDrawOptions.TextFont = new System.Drawing.Font("Times New Roman", 17F, System.Drawing.FontStyle.Italic);
            this.mathControl1.Expression = null;
            this.mathControl1.LayoutOptions.Layout = SYROBEX.LayoutOptions.VerticalLayout.Top;
            this.mathControl1.LayoutOptions.LeftIndent = 20;
            this.mathControl1.LayoutOptions.LineSpacing = 20;
            this.mathControl1.Location = new System.Drawing.Point(13, 13);
            this.mathControl1.Margin = new System.Windows.Forms.Padding(5);
            this.mathControl1.Name = "mathControl1";
            this.mathControl1.Palette.BackgaundBrush.Color1 = System.Drawing.Color.WhiteSmoke;
            this.mathControl1.Palette.BackgaundBrush.Color2 = System.Drawing.Color.White;
            this.mathControl1.Palette.BorderBrush.Color1 = System.Drawing.Color.White;
            this.mathControl1.Palette.BorderBrush.Color2 = System.Drawing.Color.WhiteSmoke;
            this.mathControl1.Size = new System.Drawing.Size(752, 202);
            this.mathControl1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(13, 224);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(140, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "expression to chart";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(625, 224);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(140, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "chart to expression";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(777, 564);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.mathControl1);
            this.Controls.Add(this.chedit1);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);

        }

        #endregion



    }
}
