namespace EVRALIX;

public partial class frmToxicInput : frmBase
{
}
