/// <summary>
/// What to do with the save that the server sent back.
/// </summary>
public enum LoadSaveAction {
    DoNothing,
    UpdateSavefile,
    ReplaceSave,
    ResetSave,
    LinkFacebook,
    Error
}
