// Star field point-sprite shader: placeholder, the headless stand-in does not compile or run shaders.
