// called when a crypto value finds its checksum broken
public delegate void CrackHandler();
