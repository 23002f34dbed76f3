/*
 * Stands in for the acedPostCommand export of AutoCAD's acad.exe, which the 2008 and 2011 boot
 * loaders import by its decorated names (exports.ld gives this function both of them). The
 * stand-in host hands its command line to acad_set_post_handler at start; a posted string is
 * passed on to it as typed input. Without a host the call returns 0.
 */
typedef int (*post_handler)(const char *text);

static post_handler handler;

void acad_set_post_handler(post_handler h)
{
    handler = h;
}

int acad_post_command(const char *text)
{
    return handler ? handler(text) : 0;
}
