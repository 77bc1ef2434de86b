/*
 * Holds the lookup keys of the client's texts, each prefixed with its class name, which
 * LanguageService.GetString turns into the loaded language's text. A key that the language file
 * lacks is shown as it stands, for example "Name.OK".
 */
namespace PELDEBEX.Client.Language
{
    /// <summary>
    /// Each key is matched against the part before the first '=' of a language file line, so these
    /// values must equal the file's keys exactly, case included.
    /// </summary>
    public static class Name
    {
        public const string AttributeOfObject = "Name.AttributeOfObject";
        public const string AttributeOfObjectValue = "Name.AttributeOfObjectValue";
        public const string Category = "Name.Category";
        public const string CommentLabel = "Name.CommentLabel";
        public const string Error = "Name.Error";
        public const string ErrorCategoryExist = "Name.ErrorCategoryExist";
        public const string ErrorFailToCreateNew = "Name.ErrorFailToCreateNew";
        public const string ErrorFailToLoadDetail = "Name.ErrorFailToLoadDetail";
        public const string ErrorFailToUpdate = "Name.ErrorFailToUpdate";
        public const string ExplainEntityAttribute = "Name.ExplainEntityAttribute";
        public const string GeneralLabel = "Name.GeneralLabel";
        public const string OK = "Name.OK";
        public const string Sharing = "Name.Sharing";

        /// <summary>
        /// Not a key: the marker itself, appended to the title of a modified form.
        /// </summary>
        public const string ModifiedIndication = " *";
    }

    public static class SharingString
    {
        public const string NoCreatePermission = "SharingString.NoCreatePermission";
        public const string OnlyOwner = "SharingString.OnlyOwner";
    }

    public static class EntityTabString
    {
        public const string Sharing = "EntityTabString.Sharing";
    }

    public static class CommonString
    {
        public const string CheckAll = "CommonString.CheckAll";
        public const string UncheckAll = "CommonString.UncheckAll";
    }
}

namespace PELDEBEX.Client.Framework.Language
{
    /// <summary>
    /// Shares its class name with the client's Name class; the "Framework." prefix keeps these keys
    /// apart from those, since all keys go into the one dictionary of LanguageService.
    /// </summary>
    public static class Name
    {
        public const string Cancel = "Framework.Name.Cancel";
        public const string ErrorInputEntity = "Framework.Name.ErrorInputEntity";
        public const string ErrorNameIllegal = "Framework.Name.ErrorNameIllegal";
        public const string PromptSavingData = "Framework.Name.PromptSavingData";
        public const string Save = "Framework.Name.Save";
        public const string ShowOnTop = "Framework.Name.ShowOnTop";
    }
}
