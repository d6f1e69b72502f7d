// Stand-in for the Vectrosity line library: the VectorLine class that GeoCrystal holds a field of.
namespace Vectrosity
{
    public class VectorLine { }
}
