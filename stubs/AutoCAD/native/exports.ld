/* The decorated names of acedPostCommand for 64-bit and 32-bit Windows, as the boot loaders import them. */
"?acedPostCommand@@YAHPEB_W@Z" = acad_post_command;
"?acedPostCommand@@YAHPB_W@Z" = acad_post_command;
