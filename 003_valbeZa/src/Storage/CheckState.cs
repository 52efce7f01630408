/*
 * Declares an internal, two-valued storage check result: Ok or Failed.
 */
namespace valbeZa.Storage;

internal enum CheckState { Ok, Failed }
