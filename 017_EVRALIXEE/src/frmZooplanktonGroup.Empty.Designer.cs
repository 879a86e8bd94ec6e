namespace EVRALIX.EE
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public partial class frmZooplanktonGroup : frmBase
	{
	}
}
