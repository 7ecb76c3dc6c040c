namespace EvviZa
{
    /// <summary>
    /// Estados do botão de captura (cameraButton): o botão principal avança 0 → 1 → 11 → 111 e o
    /// segundo botão (ou o botão mantido pressionado) 0 → 2, 1 → 12, 11 → 112.
    /// </summary>
    public enum FrameMouseClick
    {
        LeftClickDown = 1,
        RightClickDown = 2,
        LeftClickUp = 11,
        /// <summary>Segundo botão durante a gravação: encerra o vídeo sem salvar.</summary>
        LeftClickKeyUp = 12,
        /// <summary>Segundo botão na captura de imagem: salva o quadro ao vivo.</summary>
        RightClickKeyUp = 12,
        SaveLUp = 111,
        SaveLKeyUp = 112
    }
}
