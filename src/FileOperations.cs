/*
 * Names three file actions: copy, move and delete.
 */
namespace Selmelio.Core
{
    public enum FileOperations { Copy, Move, Delete }
}
