// ResourceManager 的下载完成/失败回调
public delegate void ResManagerEventDelegate(WWWRequestHandle handle);
