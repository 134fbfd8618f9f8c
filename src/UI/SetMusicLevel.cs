/*
 * Debug tool that sets the music level of one of four home base rooms. A choice popup picks the
 * room, a value popup then picks the level, and the level is stored in the player's room music
 * levels. If that room is the one shown now, the matching home base music parameter is also set,
 * so the change is heard at once.
 */
using BeastBreaker.DebugTools;
using System;
using System.Linq;
using UnityEngine;
using Galnefen;
using BeastBreaker.Data;

namespace BeastBreaker.UI
{
	public class SetMusicLevel : DebugTool
	{
		public override string name => "Set Music Level";
		public override bool isToggle => false;

		public SetMusicLevel(DebugToolViewController viewController) : base(viewController)
		{
		}

		public override void Execute()
		{
			var rooms = new HomeBaseRoom[]
			{
				HomeBaseRoom.Potions,
				HomeBaseRoom.Crafting,
				HomeBaseRoom.Weapons,
				HomeBaseRoom.Companions
			};
			viewController.ShowChoicePopup(rooms.Select(x => x.ToString()).ToArray()).Then(async roomChoice =>
			{
				var room = rooms[roomChoice];
				viewController.ShowValuePopup().Then(level =>
				{
					GlobalGameData.I.avatarData.roomMusicLevels[room] = level;

					if (room == UnityEngine.Object.FindObjectOfType<HomeBaseRoomsController>().currentRoom)
					{
						// Each of the four rooms on offer has its own case, so None is never sent
						// for a room the popup lists.
						MusicParameter parameter = MusicParameter.None;
						switch (room)
						{
							case HomeBaseRoom.Companions:
								parameter = MusicParameter.CompanionsLevel;
								break;

							case HomeBaseRoom.Weapons:
								parameter = MusicParameter.WeaponsLevel;
								break;

							case HomeBaseRoom.Crafting:
								parameter = MusicParameter.CraftingLevel;
								break;

							case HomeBaseRoom.Potions:
								parameter = MusicParameter.PotionsLevel;
								break;
						}

						SoundController.I.SetMusicParameter(MusicTrack.Homebase, parameter, level);
					}
				});
			});
		}
	}
}
