/*
 * Credits screen that fills a paged credits control with a studio entry and per-person entries,
 * each with a picture and role flags, and shows button hints beneath it. Whenever the control
 * raises OnChange, the hints are rebuilt, so the next-page hint drops out on the last page.
 * Cancelling from either the layout or the credits control returns to the extras screen. Every
 * frame, each signed-in gamer's presence is set to watching credits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Barrage;
using Barrage.Global;
using Barrage.Networking;
using Barrage.GameUtils.Template.Controls;
using AvatarBump.Template;
using Barrage.GUI.Controls;
using Barrage.Controllers;
using AvatarBump.Logic;
using Barrage.Language;
using Barrage.Textures;

namespace AvatarBump.Sections
{
  class CreditsSection: BGSection
  {
    public override int Id { get { return ExtendedGameState.Credits; } }
    private const string MainGroup = "MainGroup";

    ButtonInstructions instructions;
    Credits credits;

    public CreditsSection(): base(new Barrage.GUI.Layout(
        LanguageManager.Texts["CREDITS_TITLE"], ExtendedGameTemplate.Template))
    {
      // Both cancel paths end in Back, so either one leads to the extras screen.
      Layout.OnCancel += LayoutCancel;

      credits = new Credits(3, Layout);

      credits.OnCancel += CreditsCancel;
      // OnChange reads instructions, which is only created further down, so the first hints come
      // from the explicit call after it.
      credits.OnChange += OnChange;

      credits.AddItem("Lorrevia Studios",
          TextureManager.Textures["Credits/lorrevia"],
          "Web: http://www.lorreviastudios.example \nTwitter: @lorrevia");
      credits.AddItem("Carlos Vega", "IronKettle",
          TextureManager.Textures["Credits/ironkettle"],
          CreditsFunctions.Programmer | CreditsFunctions.Developer | CreditsFunctions.Testing | CreditsFunctions.Lead);
      credits.AddItem("Pablo Ortiz", "QuietMoss",
          TextureManager.Textures["Credits/quietmoss"],
          CreditsFunctions.Programmer | CreditsFunctions.Developer | CreditsFunctions.Testing | CreditsFunctions.Animators | CreditsFunctions.Music | CreditsFunctions.Designer);
      credits.AddItem("Luis Navarro", "",
          TextureManager.Textures["Credits/luis"],
          CreditsFunctions.Programmer | CreditsFunctions.Designer);
      credits.AddItem("Tomás Ibáñez", "amberfox",
          TextureManager.Textures["Credits/amberfox"],
          CreditsFunctions.Testing);
      credits.AddItem("Elena P. Soto", "Lunarine",
          TextureManager.Textures["Credits/lunarine"],
          CreditsFunctions.Testing);
      credits.AddItem("Sara Molina", "",
          TextureManager.Textures["Credits/noavatar"],
          CreditsFunctions.Testing);
      credits.AddItem("Raúl Campos", "gravelwind",
          TextureManager.Textures["Credits/gravelwind"],
          CreditsFunctions.Testing);
      credits.AddItem("Irene L. R.", "mistcove",
          TextureManager.Textures["Credits/mistcove"],
          CreditsFunctions.Testing);
      credits.AddItem("Mario T. Lago", "tidecrest",
          TextureManager.Textures["Credits/tidecrest"],
          CreditsFunctions.Testing);
      credits.AddItem("Hugo R.", "pinehollow",
          TextureManager.Textures["Credits/pinehollow"],
          CreditsFunctions.Testing);

      Layout.AddControl(credits);

      instructions = new ButtonInstructions(Layout);
      // Builds the hints for the starting page before the hint control joins the layout.
      OnChange();
      Layout.AddControl(instructions);
    }

    private void OnChange()
    {
      instructions.ClearInstructions();
      instructions.AddInstructions(ButtonInstructions.InstructionsButtons.RedButton, LanguageExtender.Translate("BACK"));
      // Pages count from zero: with 3 pages, the next-page hint shows on pages 0 and 1 and is
      // dropped on page 2.
      if (credits.CurrentPage < credits.NumPages-1)
        instructions.AddInstructions(ButtonInstructions.InstructionsButtons.GreenButton, LanguageExtender.Translate("NEXT_PAGE"));
    }

    private bool CreditsCancel()
    {
      Back();
      return true;
    }

    public bool LayoutCancel(Barrage.GUI.Layout layout, PlayerIndex whoPressed)
    {
      Back();
      return true;
    }

    private void Back()
    {
      // Only requests the extras screen as the next section.
      Engine.Game.NextGameSectionId = ExtendedGameState.Extras;
    }

    public override void MainLoop()
    {
      // Presence is reapplied every frame for each gamer signed in at that moment, so someone who
      // signs in while the credits show is covered too.
      foreach (SignedInGamer gamer in Gamer.SignedInGamers)
        gamer.Presence.PresenceMode = GamerPresenceMode.WatchingCredits;
      base.MainLoop();
    }
  }
}
