// Stand-in for the Vectrosity line library: nothing of it is called, only its namespace is used.
namespace Vectrosity
{
}
