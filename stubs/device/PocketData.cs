// Stand-in for the handheld's PocketData library: FrmVyskladneniKomplet_Big imports its namespace
// and uses nothing from it.
namespace PocketData
{
}
