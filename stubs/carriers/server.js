// Stands in for the carriers' tracking pages that the shipment tracking (J34, JqueryPageMethod.StoneTracking and
// StoneTrackingService, User/TrackDiamond.aspx) asks besides AlveLia, on 127.0.0.1:CARRIERS_PORT (8095):
// - FedEx's JSON tracking call (https://www.fedex.com/trackingCal/track?data={"TrackPackagesRequest":...}, Web.config
//   FedExTrackUrl): GET /trackingCal/track answers {"TrackPackagesResponse": {successful, errorList, packageList: [package]}}
//   with the package kept in CARRIERS_DIR (run/carriers)/fedex/<tracking number>.json (trackingNbr, scanEventList
//   [{date, time, status, scanLocation, scanDetails}], displayTotalLbsWgt, totalPieces, shipperRefList, serviceDesc,
//   specialHandlingServicesList, delToDesc, displayTotalWgt, packaging...); an unknown number gets FedEx's "cannot be
//   found" package error.
// - the JSONP proxy page that fetches Brinks' tracking page (https://jsonp-proxy.example/?url=https://www.brinksglobal.com/
//   TrackView.aspx?a=<tracking number>, Web.config JsonpProxyUrl): GET /?url=... answers the HTML kept in
//   CARRIERS_DIR/brinks/<tracking number>.html, or a "not found" page.
// Every request is appended to CARRIERS_DIR/calls.log as one JSON line {time, carrier, trackingNumber, found}.
'use strict';
const http = require('http');
const fs = require('fs');
const path = require('path');

const PORT = Number(process.env.CARRIERS_PORT || 8095);
const DIR = path.resolve(process.env.CARRIERS_DIR || path.join(__dirname, '..', '..', 'run', 'carriers'));
fs.mkdirSync(DIR, { recursive: true });
const kept = (carrier, no, ext) => {
  const f = path.join(DIR, carrier, path.basename(no) + ext);
  return no && fs.existsSync(f) ? fs.readFileSync(f, 'utf8') : null;
};

http.createServer((req, res) => {
  const url = new URL(req.url, 'http://127.0.0.1');
  let carrier, no, found, type = 'application/json', body;
  if (url.pathname === '/trackingCal/track') {
    carrier = 'fedex';
    try { no = JSON.parse(url.searchParams.get('data')).TrackPackagesRequest.trackingInfoList[0].trackNumberInfo.trackingNumber; } catch (e) { no = ''; }
    const pkg = kept(carrier, no, '.json');
    found = pkg !== null;
    body = JSON.stringify({ TrackPackagesResponse: { successful: true, errorList: [{ code: '0', message: 'Request was successfully processed.' }],
      packageList: [found ? Object.assign({ trackingNbr: no }, JSON.parse(pkg), { errorList: [{ code: '', message: '' }] })
        : { trackingNbr: no, errorList: [{ code: '1041', message: 'This tracking number cannot be found. Please check the number or contact the sender.' }] }] } });
  } else if (url.searchParams.has('url')) {
    carrier = 'brinks';
    no = new URL(url.searchParams.get('url')).searchParams.get('a') || '';
    const page = kept(carrier, no, '.html');
    found = page !== null;
    type = 'text/html; charset=utf-8';
    body = found ? page : `<html><body><div class="ShipmentView">Shipment ${no.replace(/[<&]/g, '')} not found.</div></body></html>`;
  } else {
    res.writeHead(404);
    return res.end();
  }
  fs.appendFileSync(path.join(DIR, 'calls.log'), JSON.stringify({ time: new Date().toISOString(), carrier, trackingNumber: no, found }) + '\n');
  console.log(new Date().toISOString(), carrier, no, found ? 'found' : 'unknown');
  res.writeHead(200, { 'Content-Type': type });
  res.end(body);
}).listen(PORT, '127.0.0.1', () => console.log(`carriers' tracking stand-in on 127.0.0.1:${PORT}, shipments in ${DIR}`));
