// Stand-in for the SmartFox client library (Sfs2X): the namespaces that src/Ixlaria/App.cs imports and
// the client's constructor. It connects to nothing. Each namespace holds one internal marker type, as
// a namespace only exists in a referenced assembly through a type.
namespace Sfs2X
{
    public class SmartFox
    {
        public SmartFox() { }
    }
}

namespace Sfs2X.Core { class Marker { } }
namespace Sfs2X.Requests { class Marker { } }
namespace Sfs2X.Util { class Marker { } }
namespace Sfs2X.Entities { class Marker { } }
namespace Sfs2X.Entities.Data { class Marker { } }
