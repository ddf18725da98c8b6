using System.IO;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Reads and writes files in one folder of the device's storage. The Async calls run in the
/// background; the caller polls IsReadAsync / IsWriteAsync each frame and then reads the result.
/// </summary>
public class StorageFileIO
{
	private string m_PathDir = string.Empty;
	private Task m_WriteTask;
	private Task<byte[]> m_ReadTask;

	public void SetPathDir(string path)
	{
		m_PathDir = path;
	}

	private string GetFullPath(string fileName)
	{
		return Path.Combine(m_PathDir, fileName);
	}

	public bool IsExist(string fileName)
	{
		return File.Exists(GetFullPath(fileName));
	}

	public byte[] Read(string fileName)
	{
		return File.ReadAllBytes(GetFullPath(fileName));
	}

	public void Delete(string fileName)
	{
		File.Delete(GetFullPath(fileName));
	}

	/// <summary>
	/// Writes the whole file, creating the folder first; a failure shows as IsWriteSuccess false.
	/// </summary>
	public void WriteAsync(string fileName, byte[] data)
	{
		string path = GetFullPath(fileName);
		m_WriteTask = Task.Run(() =>
		{
			Directory.CreateDirectory(m_PathDir);
			File.WriteAllBytes(path, data);
		});
	}

	public bool IsWriteAsync { get { return m_WriteTask != null && !m_WriteTask.IsCompleted; } }

	public bool IsWriteSuccess { get { return m_WriteTask != null && m_WriteTask.Status == TaskStatus.RanToCompletion; } }

	public void ReadAsync(string fileName)
	{
		string path = GetFullPath(fileName);
		m_ReadTask = Task.Run(() => File.ReadAllBytes(path));
	}

	public bool IsReadAsync { get { return m_ReadTask != null && !m_ReadTask.IsCompleted; } }

	public bool IsReadSuccess { get { return m_ReadTask != null && m_ReadTask.Status == TaskStatus.RanToCompletion; } }

	public byte[] GetReadData()
	{
		return IsReadSuccess ? m_ReadTask.Result : null;
	}

	public string ConvertByteToString(byte[] data)
	{
		return Encoding.UTF8.GetString(data);
	}

	public byte[] ConvertStringToByte(string str)
	{
		return Encoding.UTF8.GetBytes(str);
	}
}
