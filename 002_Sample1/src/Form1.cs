/*
 * Links the formula editor to the chart editor: one button builds a chart from the current
 * expression, and the other copies the chart's expression back into the formula editor.
 */
using System.Windows.Forms;

namespace Sample1
{
    using System;
    using SYROBEX.MathTree;
    using Chedit;

    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }



        private void button1_Click(object sender, EventArgs e)
        {
            var expr = mathControl1.Expression as IExpression;
            // The chart stays unchanged when the editor is empty or its content is not an
            // IExpression.
            if (expr == null)
            {
                return;
            }
            chedit1.Chart = new Chart(expr);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            mathControl1.Expression = chedit1.Chart.Expression;
        }
       
    }
}
