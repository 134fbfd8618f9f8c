/*
 * Drives the home base music from room navigation. On each navigation it starts the home base
 * track and sets a parameter for each of the four listed rooms, passing an unlock level and
 * whether that room is the current one. It subscribes in Awake, and on destroy it unsubscribes and
 * stops the track.
 */
using BeastBreaker.Data;
using BeastBreaker.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BeastBreaker.HomeBase {
	public class HomebaseRoomsMusicController : MonoBehaviour {
		[SerializeField] private HomeBaseRoomsController roomsController;
		/// <summary>
		/// Each pair ties a music parameter to the room it follows; each pair is set on its own.
		/// </summary>
		private readonly (MusicParameter, HomeBaseRoom)[] parameters = new (MusicParameter, HomeBaseRoom)[] {
			(MusicParameter.Intensity, HomeBaseRoom.Library),
			(MusicParameter.Marching, HomeBaseRoom.Barracks),
			(MusicParameter.Calm, HomeBaseRoom.Town),
			(MusicParameter.Sketch, HomeBaseRoom.Map),
		};

		private void Awake() {
			this.roomsController.onNavigateToRoom += this.OnNavigateToRoom;
		}

		private void OnDestroy() {
			this.roomsController.onNavigateToRoom -= this.OnNavigateToRoom;

			// Checked for null so the stop call is skipped when no instance is available.
			if (SoundController.I != null) {
				SoundController.I.StopMusic(MusicTrack.Homebase);
			}
		}

		private void OnNavigateToRoom(HomeBaseRoom room) {
			// Returns without starting music when there is no avatar data.
			if (GlobalGameData.I.avatarData == null) {
				return;
			}

			SoundController.I.PlayMusic(MusicTrack.Homebase);
			foreach (var tuple in this.parameters) {
				// Map and Library start from level 0, other rooms from 1, and the stored level can
				// raise it: Barracks stored 0 gives 1, Library stored 0 gives 0, and any room
				// stored 2 gives 2.
				var roomLevel = tuple.Item2 is HomeBaseRoom.Map or HomeBaseRoom.Library ? 0 : 1;
				var roomUnlockLevel = Mathf.Max(roomLevel, GlobalGameData.I.avatarData.roomMusicLevels[tuple.Item2]);
				SoundController.I.SetMusicRoomParameter(tuple.Item1, roomUnlockLevel, tuple.Item2 == room ? 1 : 0);
			}
		}
	}
}
