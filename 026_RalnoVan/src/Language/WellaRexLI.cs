namespace RalnoVan.Localization
{
    /// <summary>
    /// Hidden-string holder for the note dialog's texts: each member answers an opaque key of its own
    /// (its name), which LocalizedValueResolver then looks up.
    /// </summary>
    public static class WellaRexLI
    {
        public static string ModifyNoteForm_AddImageLabel => nameof(ModifyNoteForm_AddImageLabel);
        public static string ModifyNoteForm_AddImageLink => nameof(ModifyNoteForm_AddImageLink);
        public static string ModifyNoteForm_FileLabel => nameof(ModifyNoteForm_FileLabel);
        public static string ModifyNoteForm_NoteLabel => nameof(ModifyNoteForm_NoteLabel);
        public static string ModifyNoteForm_NoteNameLabel => nameof(ModifyNoteForm_NoteNameLabel);
        public static string ModifyNoteForm_OkButton => nameof(ModifyNoteForm_OkButton);
        public static string ModifyNoteForm_Title => nameof(ModifyNoteForm_Title);
    }
}
