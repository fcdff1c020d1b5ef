// Stand-in for the CnControls input plug-in: GameManager only imports its namespace.
namespace CnControls
{
}
