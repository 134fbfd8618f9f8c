/*
 * Names the moments at which dialogue scripts may start.
 */
namespace BeastBreaker.Dialogue
{
    /// <summary>
    /// The game moments that can start dialogue scripts.
    /// </summary>
    public enum DialogueScriptTrigger
    {
        HomebaseEnter,
        Hearth_EnterRoom,
        Kitchen_EnterRoom,
        Workshop_EnterRoom,
        Cellar_EnterRoom_IntroductionToSparks,
        Home_Expeditions,
        Expedition_Selected,
        Departure,
        EquipWeaponMenuInPrepPhase,
        EquipCompanionsMenuInPrepPhase,
        Crafting,
        upgradeEquipment,
        RecycleCreateSpark,
        RecycleDestroySpark,
        /// <summary>
        /// These four are the talk-point triggers: DialogueManager collects access-point scripts
        /// with any of them on every trigger.
        /// </summary>
        UnlockParameter,
        BarkGallary,
        NoHaula,
        Cooldown,
        Fade
    }
}
