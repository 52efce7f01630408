/*
 * Declares an enum of three operating system support states.
 */
namespace valbeZa;

public enum OsSupportStatus {
    Supported,
    InEsu,
    Eol,
}
