/* Stand-in for the Windows calls the View makes through Gdi32.dll and user32.dll, which Mono lacks.
 * CreateRoundRectRgn gives the libgdiplus region of the rounded rectangle, the handle Mono's
 * Region.FromHrgn copies; DeleteObject deletes it. There is no taskbar here: FindWindow and FindWindowEx find no window and
 * ShowWindow does nothing. Built to libGdi32.so beside the exe; user32.dll is mapped to it in the
 * View's app.config. */
#include <stddef.h>

typedef void GpPath;
typedef void GpRegion;
extern int GdipCreatePath(int fillMode, GpPath **path);
extern int GdipAddPathArcI(GpPath *path, int x, int y, int width, int height, float startAngle, float sweepAngle);
extern int GdipClosePathFigure(GpPath *path);
extern int GdipCreateRegionPath(GpPath *path, GpRegion **region);
extern int GdipDeletePath(GpPath *path);
extern int GdipDeleteRegion(GpRegion *region);

void *CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse)
{
    GpPath *path = NULL;
    GpRegion *region = NULL;
    int w = widthEllipse, h = heightEllipse;

    if (GdipCreatePath(0, &path) != 0)
        return NULL;
    GdipAddPathArcI(path, left, top, w, h, 180.0f, 90.0f);
    GdipAddPathArcI(path, right - w, top, w, h, 270.0f, 90.0f);
    GdipAddPathArcI(path, right - w, bottom - h, w, h, 0.0f, 90.0f);
    GdipAddPathArcI(path, left, bottom - h, w, h, 90.0f, 90.0f);
    GdipClosePathFigure(path);
    GdipCreateRegionPath(path, &region);
    GdipDeletePath(path);
    return region;
}

/* The only objects made here are regions. Nonzero on success, as on Windows. */
int DeleteObject(void *object)
{
    return object != NULL && GdipDeleteRegion(object) == 0;
}

void *FindWindow(const char *className, const char *windowText)
{
    return NULL;
}

void *FindWindowEx(void *parent, void *childAfter, void *className, const char *windowText)
{
    return NULL;
}

int ShowWindow(void *hwnd, int command)
{
    return 0;
}
