/*
 * Holds the build's short hash and description as constants, visible only within this assembly.
 */
#pragma warning disable IDE0057
namespace Talmevio.GitInformation {
  internal class GitInfo {
    public const string BuildHashShort = "FDB9E1B";
    public const string BuildDescription = "2.2.8.1";
  }
}
#pragma warning restore IDE0057
