/*
 * Stand-in for the two user32.dll calls of ListViewEx, for Mono on Linux, where Mono's DllImport
 * finds this library as libuser32.so on LD_LIBRARY_PATH:
 *   SendMessage(hwnd, LVM_GETSUBITEMRECT, item, RECT*) answers the bounds of sub-item rect->top of
 *   row item; GetScrollInfo(hwnd, SB_HORZ or SB_VERT, SCROLLINFO*) fills nPos with the scroll
 *   position as Win32 gives it for a details view: pixels across, rows down.
 * The list view lives in the Mono process that calls, so the library reaches it through Mono's
 * embedding API: Control.FromHandle(hwnd), then Items[item].SubItems[index].Bounds. The mono
 * symbols are resolved in the running process, so it is linked without -lmono.
 */
#include <mono/metadata/object.h>
#include <mono/metadata/class.h>
#include <mono/metadata/image.h>
#include <mono/metadata/debug-helpers.h>

#define LVM_GETSUBITEMRECT (0x1000 + 56)
#define SB_HORZ 0
#define SB_VERT 1

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int cbSize, fMask, nMin, nMax, nPage, nPos, nTrackPos; } SCROLLINFO;
/* System.Drawing.Rectangle */
typedef struct { int x, y, width, height; } Rectangle;

static MonoClass *forms_class(const char *name)
{
    MonoImage *image = mono_image_loaded("System.Windows.Forms");
    return image ? mono_class_from_name(image, "System.Windows.Forms", name) : NULL;
}

/* Calls the method that desc_text names on obj (static when obj is NULL), looking in klass and its
 * parents; NULL when there is no such method or it throws. */
static MonoObject *call(MonoClass *klass, MonoObject *obj, const char *desc_text, void **args)
{
    MonoMethodDesc *desc = mono_method_desc_new(desc_text, 0);
    MonoMethod *method = NULL;
    MonoObject *exc = NULL, *result;

    for (; klass && !method; klass = mono_class_get_parent(klass))
        method = mono_method_desc_search_in_class(desc, klass);
    mono_method_desc_free(desc);
    if (!method)
        return NULL;
    result = mono_runtime_invoke(method, obj, args, &exc);
    return exc ? NULL : result;
}

static MonoObject *from_handle(void *hwnd)
{
    void *args[1] = { &hwnd };
    MonoClass *control = forms_class("Control");
    return control ? call(control, NULL, ":FromHandle(intptr)", args) : NULL;
}

static MonoObject *get(MonoObject *obj, const char *desc_text)
{
    return obj ? call(mono_object_get_class(obj), obj, desc_text, NULL) : NULL;
}

static MonoObject *get_item(MonoObject *collection, int index)
{
    void *args[1] = { &index };
    return collection ? call(mono_object_get_class(collection), collection, ":get_Item(int)", args) : NULL;
}

int SendMessage(void *hwnd, int message, int wparam, RECT *rect)
{
    MonoObject *item, *sub_item, *bounds;
    Rectangle *r;

    if (message != LVM_GETSUBITEMRECT)
        return 0;
    item = get_item(get(from_handle(hwnd), ":get_Items()"), wparam);
    sub_item = get_item(get(item, ":get_SubItems()"), rect->top);
    bounds = get(sub_item, ":get_Bounds()");
    if (!bounds)
        return 0;
    r = (Rectangle *)mono_object_unbox(bounds);
    rect->left = r->x;
    rect->top = r->y;
    rect->right = r->x + r->width;
    rect->bottom = r->y + r->height;
    return 1;
}

int GetScrollInfo(void *hwnd, int bar, SCROLLINFO *info)
{
    MonoObject *list_view = from_handle(hwnd), *top_item;
    MonoClassField *field;
    int value = 0;

    if (!list_view)
        return 0;
    if (bar == SB_HORZ) {
        /* Mono's ListView keeps its horizontal scroll offset in pixels in h_marker. */
        field = mono_class_get_field_from_name(forms_class("ListView"), "h_marker");
        if (!field)
            return 0;
        mono_field_get_value(list_view, field, &value);
    } else if (bar == SB_VERT) {
        top_item = get(list_view, ":get_TopItem()");
        if (top_item)
            value = *(int *)mono_object_unbox(get(top_item, ":get_Index()"));
    } else
        return 0;
    info->nPos = value;
    return 1;
}
