/* Part of the stand-in for acad.exe's acedPostCommand export: the decorated names it has on 64-bit and 32-bit Windows, as the 2008 and 2011 boot loaders import them. */
"?acedPostCommand@@YAHPEB_W@Z" = acad_post_command;
"?acedPostCommand@@YAHPB_W@Z" = acad_post_command;
