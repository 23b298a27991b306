// Namespaces that the game's files import and that hold no type yet.
namespace Extension.Log
{
}

namespace Game.Extension.Utils.UI
{
}

namespace Game.Extension.Utils.Math
{
}

namespace Game.Context.Purchase
{
}

namespace Game.Context.Team
{
}
