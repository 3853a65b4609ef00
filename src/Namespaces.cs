// The game's own namespaces that its files import but take no type from; declaring them lets those
// using directives resolve.
namespace Credits { }
namespace Stores.Backend { }
namespace Lanretor.Loading { }
namespace Bribedex.SmoothText { }
namespace PotionPunch { }
namespace PotionPunch.Audio { }
namespace PotionPunch.Managers { }
namespace PotionPunch.Scenes.Gameplay { }
namespace PotionPunch.Scenes.Gameplay.MainMenu { }
