/*
 * Which end of a line, StartPoint or EndPoint, a thumb acts on.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Thumbs
{
    public enum LineResizeMoveThumbType
    {
        StartPoint,
        EndPoint
    }
}
