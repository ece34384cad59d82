namespace Fennelia.Utilities
{
   /// <summary>
   /// The kind of content profile that a ContentProfileAttribute carries.
   /// </summary>
   public enum ContentProfileType
   {
   }
}
